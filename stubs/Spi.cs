// Stand-in for the SPI link to the chip, a device that is not here: the chip's memory is the file
// <trans><port>.mem in the working folder, whitespace-separated hexadecimal words from address 0.
using System;
using System.IO;

namespace SSPDebug
{
    public class Spi
    {
        private String[] memory;

        public bool Open(String trans)
        {
            String file = trans.Replace("SPITRANS=", "").Replace(" SPIPORT=", "") + ".mem";
            if (!File.Exists(file))
                return false;
            memory = File.ReadAllText(file).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return true;
        }

        public ushort Read(int address)
        {
            return Convert.ToUInt16(memory[address], 16);
        }
    }
}
