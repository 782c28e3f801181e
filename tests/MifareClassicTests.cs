using System;
using Xunit;

namespace MifarePlusCS.Tests
{
    public class MifareClassicTests
    {
        private static readonly byte[] DefaultKey = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        private static readonly byte[] Data = Clscrfl_SAM.HexStringToByteArray("00112233445566778899AABBCCDDEEFF");

        [Fact]
        public void LoadKeyAuthWriteAndReadBySectorAndBlock()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardLoadKey(handle, 1, 0x60, DefaultKey));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardAuth(handle, 0x60, TestReader.Uid, 1));
            Assert.Equal(new byte[16], Clscrfl_SAM.MifareStandardRead(handle, 1, 2));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardWrite(handle, 1, 2, Data));
            Assert.Equal(Data, Clscrfl_SAM.MifareStandardRead(handle, 1, 2));
        }

        [Fact]
        public void LoadKeyAuthWriteAndReadByAddress()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardLoadKeyAddress(handle, 0x85, 0x61, DefaultKey));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardAuthAddress(handle, 0x61, TestReader.Uid, 0x85));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardWriteAddress(handle, 0x85, Data));
            Assert.Equal(Data, Clscrfl_SAM.MifareStandardReadAddress(handle, 0x85));
            Assert.Equal(Data, Clscrfl_SAM.MifareStandardRead(handle, 0x20, 5));
        }

        [Fact]
        public void AWrongKeyFailsAndLeavesNoSectorAuthenticated()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardLoadKey(handle, 1, 0x60, DefaultKey));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardAuth(handle, 0x60, TestReader.Uid, 1));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardLoadKey(handle, 1, 0x60, new byte[] { 1, 2, 3, 4, 5, 6 }));
            Assert.NotEqual(0u, Clscrfl_SAM.MifareStandardAuth(handle, 0x60, TestReader.Uid, 1));
            Assert.Null(Clscrfl_SAM.MifareStandardRead(handle, 1, 0));
        }

        [Fact]
        public void AuthFailsWithTheUIDOfAnotherCard()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardLoadKey(handle, 1, 0x60, DefaultKey));
            byte[] other = { 0x04, 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF7 };
            Assert.NotEqual(0u, Clscrfl_SAM.MifareStandardAuth(handle, 0x60, other, 1));
        }

        [Fact]
        public void ReadAndWriteFailOutsideTheAuthenticatedSector()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardLoadKey(handle, 1, 0x60, DefaultKey));
            Assert.Equal(0u, Clscrfl_SAM.MifareStandardAuth(handle, 0x60, TestReader.Uid, 1));
            Assert.Null(Clscrfl_SAM.MifareStandardReadAddress(handle, 8));
            Assert.NotEqual(0u, Clscrfl_SAM.MifareStandardWriteAddress(handle, 8, Data));
        }

        [Theory]
        [InlineData(0x00, 0, 0)]
        [InlineData(0x0A, 2, 2)]
        [InlineData(0x7F, 31, 3)]
        [InlineData(0x80, 0x20, 0)]
        [InlineData(0x85, 0x20, 5)]
        [InlineData(0xFF, 0x27, 15)]
        [InlineData(0x100, 0xFF, 0xFF)]
        public void AddressToSectorAndBlock(int address, byte sector, byte block)
        {
            Assert.Equal(sector, Clscrfl_SAM.AddressToSector(address));
            Assert.Equal(block, Clscrfl_SAM.AddressToBlock(address));
        }

        [Fact]
        public void HexStrings()
        {
            Assert.Throws<ArgumentException>(() => Clscrfl_SAM.HexStringToByteArray("ABC"));
            Assert.Throws<FormatException>(() => Clscrfl_SAM.HexStringToByteArray("0G"));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, Clscrfl_SAM.HexStringToByteArray("0aff"));
            Assert.Equal("0AFF", Clscrfl_SAM.ByteArrayToHexString(new byte[] { 0x0A, 0xFF }));
            Assert.Equal("", Clscrfl_SAM.ByteArrayToHexString(Clscrfl_SAM.HexStringToByteArray("")));
        }
    }
}
