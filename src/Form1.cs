/*
 * Builds a window with a link string box, two display options and a Read button. Clicking Read
 * copies the options into displayBase and displayVmSlotNumber, then calls read. read walks the
 * pool table word by word over Spi and formats each pool as one line through number. It writes the
 * result to a log file, to the output box and, when asked, to the console.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SSPDebug
{
    public class Form1 : Form
    {
        /// <summary>
        /// The radix given to Convert.ToString, either 10 or 16, refreshed from the Hexadecimal box
        /// on each click before read runs.
        /// </summary>
        public int displayBase = 10;
        /// <summary>
        /// When true, each used block is listed by its owning slot; when false, by the size it
        /// asked for.
        /// </summary>
        public bool displayVmSlotNumber = false;
        private TextBox link = new TextBox();
        private CheckBox hexadecimal = new CheckBox();
        private CheckBox vmSlot = new CheckBox();
        private TextBox output = new TextBox();

        public Form1()
        {
            Text = "MemoryPoolViewer";
            Width = 600;
            link.Text = "SPITRANS=USB SPIPORT=0";
            link.Width = 200;
            hexadecimal.Text = "Hexadecimal";
            vmSlot.Text = "VM slot view";
            Button readButton = new Button();
            readButton.Text = "Read";
            readButton.Click += delegate
            {
                displayBase = hexadecimal.Checked ? 16 : 10;
                displayVmSlotNumber = vmSlot.Checked;
                // Passes 0 as console, so a click never echoes the text to the console.
                read(0, link.Text);
            };
            FlowLayoutPanel row = new FlowLayoutPanel();
            row.Dock = DockStyle.Top;
            row.Height = 30;
            row.Controls.AddRange(new Control[] { link, hexadecimal, vmSlot, readButton });
            output.Multiline = true;
            output.ReadOnly = true;
            output.ScrollBars = ScrollBars.Both;
            output.Dock = DockStyle.Fill;
            Controls.Add(output);
            Controls.Add(row);
        }

        // Pool table: word 0 is the number of pools; each pool then holds its block size, its number
        // of blocks and, for each block, the owning VM slot (0xFFFF: free) and the size the VM asked for.
        public void read(int console, String trans)
        {
            Spi spi = new Spi();
            String text = "";
            if (!spi.Open(trans))
            {
                text = "Cannot open " + trans + Environment.NewLine;
            }
            else
            {
                // A cursor that each Read advances; it starts at 1 because word 0 holds the pool
                // count. Example: for one pool of two blocks, size is at 1, blocks at 2 and the
                // block words at 3 to 6.
                int address = 1;
                int pools = spi.Read(0);
                for (int pool = 0; pool < pools; pool++)
                {
                    int size = spi.Read(address++);
                    int blocks = spi.Read(address++);
                    int used = 0;
                    String list = "";
                    for (int block = 0; block < blocks; block++)
                    {
                        int slot = spi.Read(address++);
                        int asked = spi.Read(address++);
                        // A free block counts toward neither used nor the list, but its two words
                        // were already consumed, so the cursor stays aligned.
                        if (slot != 0xFFFF)
                        {
                            used++;
                            list += " " + number(displayVmSlotNumber ? slot : asked);
                        }
                    }
                    text += "Pool " + number(pool) + ": size " + number(size) + ", blocks " + number(blocks)
                        + ", used " + number(used) + ":" + list + Environment.NewLine;
                }
            }
            // Runs on both branches, so the log holds the result of the latest attempt.
            File.WriteAllText("MemoryPoolViewer.log", text);
            output.Text = text;
            if (console == 1)
                Console.Write(text);
        }

        private String number(int n)
        {
            // Example: 255 with displayBase 16 gives "ff", lowercase and with no prefix.
            return Convert.ToString(n, displayBase);
        }
    }
}
