using System;
using MifarePlusCS;

namespace Example
{
    /// <summary>
    /// Opens the reader, activates the card in its field, prints its UID and the reader's version
    /// and state, sounds the reader, then writes the 16 bytes given as a hex argument into block 4
    /// with key FF FF FF FF FF FF and reads them back.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: mono Example.exe <32 hex digits for block 4>");
                return 2;
            }
            byte[] data = Clscrfl_SAM.HexStringToByteArray(args[0]);

            IntPtr handle = IntPtr.Zero;
            Clscrfl_SAM.Create(ref handle);
            Clscrfl_SAM.OpenUSB(handle);
            if (Clscrfl_SAM.ReaderOn(handle) != 0 || Clscrfl_SAM.SetRFMode14443A(handle) != 0)
                return Fail("RF field");

            byte[] uid = Clscrfl_SAM.ConnectToCard(handle);
            if (uid == null)
                return Fail("no card");
            Console.WriteLine("UID: " + Clscrfl_SAM.ByteArrayToHexString(uid));
            Console.WriteLine("Version:" + Clscrfl_SAM.GetVersion(handle));
            Console.WriteLine("State: " + Clscrfl_SAM.GetState(handle));
            Clscrfl_SAM.Sound(handle);

            byte[] key = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            if (Clscrfl_SAM.MifareStandardLoadKeyAddress(handle, 4, 0x60, key) != 0
                || Clscrfl_SAM.MifareStandardAuthAddress(handle, 0x60, uid, 4) != 0)
                return Fail("authentication of sector 1");
            if (Clscrfl_SAM.MifareStandardWriteAddress(handle, 4, data) != 0)
                return Fail("write of block 4");
            byte[] block = Clscrfl_SAM.MifareStandardReadAddress(handle, 4);
            if (block == null)
                return Fail("read of block 4");
            Console.WriteLine("Block 4: " + Clscrfl_SAM.ByteArrayToHexString(block));
            return 0;
        }

        private static int Fail(string what)
        {
            Console.WriteLine("Failed: " + what);
            return 1;
        }
    }
}
