using System;
using System.Runtime.InteropServices;
using Xunit;

namespace MifarePlusCS.Tests
{
    /// <summary>
    /// Readers for the tests, each new, from the stand-in for the reader's native library.
    /// </summary>
    internal static class TestReader
    {
        internal static readonly byte[] Uid = { 0x04, 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6 };

        /// <summary>The stand-in's own export: puts another ISO 14443A card in the reader's field.</summary>
        [DllImport("Clscrfl_SAM.dll")]
        internal static extern uint Stub_PutCardA(IntPtr handle, byte[] uid, byte uidLength, ushort atq, byte sak);

        /// <summary>A new reader, opened over USB, with its field on in ISO 14443A mode.</summary>
        internal static IntPtr Open()
        {
            IntPtr handle = IntPtr.Zero;
            Clscrfl_SAM.Create(ref handle);
            Clscrfl_SAM.OpenUSB(handle);
            Assert.Equal(0u, Clscrfl_SAM.ReaderOn(handle));
            Assert.Equal(0u, Clscrfl_SAM.SetRFMode14443A(handle));
            return handle;
        }

        /// <summary>A new reader whose card (UID 04 A1 B2 C3 D4 E5 F6 unless one is given) is activated.</summary>
        internal static IntPtr WithCard(byte sak = 0x18, byte[] uid = null)
        {
            IntPtr handle = Open();
            if (uid != null || sak != 0x18)
                Assert.Equal(0u, Stub_PutCardA(handle, uid ?? Uid, (byte)(uid ?? Uid).Length, 0x0042, sak));
            Assert.NotNull(Clscrfl_SAM.ConnectToCard14443A(handle));
            return handle;
        }
    }
}
