/*
 * Starts the viewer either as a console command or as a normal window. With arguments, it attaches
 * to the launching console, parses the options into a Form1 and two SPI strings, then calls the
 * form's read method without ever showing the form. With no arguments, it runs Form1 as an
 * ordinary windowed application.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SSPDebug
{
    static class Program
    {
        [DllImport("Kernel32.dll", EntryPoint = "AttachConsole", CallingConvention = CallingConvention.Winapi)]
        private static extern bool AttachConsole(int processId);
        [DllImport("Kernel32.dll", EntryPoint = "FreeConsole", CallingConvention = CallingConvention.Winapi)]
        private static extern int FreeConsole();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args )
        {
            // These defaults hold whole "KEY=value" arguments, because they are later joined and
            // passed through unchanged.
            String trans = "SPITRANS=USB";
            String port = "SPIPORT=0";
            if (args.Length != 0)
            {
                int i=0;
                int param_valid = 1;
                Form1 form;
                form = new Form1();
                // Passing -1 attaches to the parent process's console, so Console output reaches
                // the terminal that launched this program.
                AttachConsole(-1);
                for ( i=0; i<args.Length; i++) {
                    // Options match by prefix, and a later one replaces an earlier one. Unknown
                    // arguments are ignored. "BASE=10" and "VMSLOT=0" match nothing, so they leave
                    // the defaults in place.
                    if (args[i].StartsWith("SPITRANS=")) {
                        trans = args[i];
                    } else if (args[i].StartsWith("SPIPORT=")) {
                        port = args[i];
                    } else if (args[i].StartsWith("BASE=16")) {
                        form.displayBase = 16;
                    } else if (args[i].StartsWith("VMSLOT=1")) {
                        form.displayVmSlotNumber = true;
                    } else if (args[i].StartsWith("--help") || args[i].StartsWith("-h")) {
                        // Clearing the flag skips read, so asking for help never starts a
                        // transfer.
                        param_valid = 0;
                        System.Console.WriteLine("Usage:");
                        System.Console.WriteLine("MemoryPoolViewer SPITRANS=<trans> SPIPORT=<port> BASE=<base> VMSLOT=<slot view>");
                        System.Console.WriteLine("\t<trans>     : transport (USB,LPT)");
                        System.Console.WriteLine("\t<port>      : port number (0,1, etc.)");
                        System.Console.WriteLine("\t<base>      : decimal on hexadecimal (10 or 16). Default: decimal");
                        System.Console.WriteLine("\t<slot view> : VM size view (0) or slot view (1). Default: size view");
                        System.Console.WriteLine();
                        System.Console.WriteLine("\tIt always generates a log file MemoryPoolViewer.log");
                        System.Console.WriteLine("");
                        System.Console.WriteLine("Example:");
                        System.Console.WriteLine("MemoryPoolViewer SPITRANS=USB SPIPORT=0 BASE=10 VMSLOT=0");
                        form.displayVmSlotNumber = true;
                    }
                }
                if ( param_valid == 1 ) {
                    // For the single argument "SPIPORT=1", this passes "SPITRANS=USB SPIPORT=1".
                    form.read(1, trans + " " + port);
                }
                FreeConsole();
                }
            else
            {
            // This is the path taken with no arguments, where the form runs its own message loop.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
            }

        }

    }
}
