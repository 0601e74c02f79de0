/* Stand-in for the two Windows console calls that Program.cs imports from Kernel32.dll:
   a Mono program already writes to its terminal, so each only reports success. */
int AttachConsole(int processId) { return 1; }
int FreeConsole(void) { return 1; }
