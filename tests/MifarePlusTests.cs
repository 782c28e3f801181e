using System;
using System.Linq;
using Xunit;

namespace MifarePlusCS.Tests
{
    public class MifarePlusTests
    {
        private static readonly byte[] Key = Enumerable.Range(0x40, 16).Select(i => (byte)i).ToArray();
        private static readonly byte[] Block = Enumerable.Range(0xA0, 16).Select(i => (byte)i).ToArray();

        /// <summary>A card in security level 3 whose sector's key A is Key, also stored in flash at 5.</summary>
        private static IntPtr Personalised(byte sector)
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusWritePerso(handle, 0x4A, sector, 0, Key));
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusWritePerso(handle, 0x00, sector, 1, Block));
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusCommitPerso(handle));
            Assert.Equal(0u, Clscrfl_SAM.WriteFlashValue(handle, 5, Key));
            return handle;
        }

        [Fact]
        public void PersonaliseAuthenticateWriteAndReadThreeBlocks()
        {
            IntPtr handle = Personalised(33);
            Assert.Equal(0u, Clscrfl_SAM.MifarePlus_AuthenticateA(handle, 33, 5));
            Assert.Equal(Block, Clscrfl_SAM.MifarePlusReadData(handle, 0, 0, 33, 1, 1));

            byte[] three = Enumerable.Range(0, 48).Select(i => (byte)i).ToArray();
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusWriteData(handle, 0, 0, 33, 4, 3, three));
            Assert.Equal(three, Clscrfl_SAM.MifarePlusReadData(handle, 0, 0, 33, 4, 3));
        }

        [Fact]
        public void WritePersoByAddressMapsDataAndKeyAddresses()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusWritePersoByAddress(handle, 0x0D, Block));
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusWritePersoByAddress(handle, 0x4007, Key));
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusWritePersoByAddress(handle, 0x9000, Key));
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusCommitPerso(handle));
            Assert.Equal(0u, Clscrfl_SAM.WriteFlashValue(handle, 7, Key));

            Assert.NotEqual(0u, Clscrfl_SAM.MifarePlusEV1_AuthenticateA(handle, 3, 7));
            Assert.Equal(0u, Clscrfl_SAM.MifarePlus_Authenticate(handle, 0x4B, 3, 7));
            Assert.Equal(Block, Clscrfl_SAM.MifarePlusReadData(handle, 0, 0, 3, 1, 1));
        }

        [Fact]
        public void EV1AuthenticateAWithAnotherKeyFails()
        {
            IntPtr handle = Personalised(2);
            Assert.Equal(0u, Clscrfl_SAM.MifarePlusEV1_AuthenticateA(handle, 2, 5));
            Assert.Equal(0u, Clscrfl_SAM.WriteFlashValue(handle, 6, Block));
            Assert.NotEqual(0u, Clscrfl_SAM.MifarePlusEV1_AuthenticateA(handle, 2, 6));
            Assert.Null(Clscrfl_SAM.MifarePlusReadData(handle, 0, 0, 2, 1, 1));
        }

        [Fact]
        public void DataOutsideTheAuthenticatedSectorIsRefused()
        {
            IntPtr handle = Personalised(2);
            Assert.Equal(0u, Clscrfl_SAM.MifarePlus_AuthenticateA(handle, 2, 5));
            Assert.Null(Clscrfl_SAM.MifarePlusReadData(handle, 0, 0, 3, 0, 1));
            Assert.Null(Clscrfl_SAM.MifarePlusReadData(handle, 0, 0, 2, 2, 3));
            Assert.NotEqual(0u, Clscrfl_SAM.MifarePlusWriteData(handle, 0, 0, 3, 0, 1, Block));
        }

        [Fact]
        public void PersoWritesFailAfterTheCommit()
        {
            IntPtr handle = Personalised(2);
            Assert.NotEqual(0u, Clscrfl_SAM.MifarePlusWritePerso(handle, 0x4A, 2, 0, Block));
            Assert.NotEqual(0u, Clscrfl_SAM.MifarePlusWritePersoByAddress(handle, 0x08, Block));
        }
    }
}
