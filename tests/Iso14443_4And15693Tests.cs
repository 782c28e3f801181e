using System;
using Xunit;

namespace MifarePlusCS.Tests
{
    public class Iso14443_4And15693Tests
    {
        private static readonly byte[] TagUid = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x04, 0xE0 };

        private static IntPtr Open15693()
        {
            IntPtr handle = TestReader.Open();
            Assert.Equal(0u, Clscrfl_SAM.SetRFMode15693(handle));
            return handle;
        }

        [Fact]
        public void TransceiveTCLAlternatesTheBlockNumber()
        {
            IntPtr handle = TestReader.WithCard(0x20);
            byte[] recv = null;
            Clscrfl_SAM.InitTCL();
            Assert.Equal(0u, Clscrfl_SAM.TransceiveTCL(handle, new byte[] { 0x01, 0x02 }, ref recv));
            Assert.Equal(new byte[] { 0x0A, 0x00, 0x01, 0x02, 0x90, 0x00 }, recv);
            Assert.Equal(0u, Clscrfl_SAM.TransceiveTCL(handle, new byte[] { 0x03 }, ref recv));
            Assert.Equal(new byte[] { 0x0B, 0x00, 0x03, 0x90, 0x00 }, recv);

            Clscrfl_SAM.InitTCL();
            Assert.Equal(0u, Clscrfl_SAM.TransceiveTCL(handle, new byte[] { 0x04 }, ref recv));
            Assert.Equal(0x0A, recv[0]);
        }

        [Fact]
        public void FindAllTagsFindsTheTagOnlyInISO15693Mode()
        {
            Assert.Equal(TagUid, Clscrfl_SAM.FindAllTags15693(Open15693()));
            Assert.Empty(Clscrfl_SAM.FindAllTags15693(TestReader.Open()));
        }

        [Fact]
        public void WriteBlocksAndReadThemBack()
        {
            IntPtr handle = Open15693();
            byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            Assert.Equal(0u, Clscrfl_SAM.WriteMultipleBlocksISO15693(handle, TagUid, 3, 3, data));
            Assert.Equal(data, Clscrfl_SAM.ReadMultipleBlocksISO15693(handle, TagUid, 3, 3));
            Assert.Equal(new byte[4], Clscrfl_SAM.ReadMultipleBlocksISO15693(handle, TagUid, 2, 1));
        }

        [Fact]
        public void AWritePastTheLastBlockFailsAndKeepsTheBlocksBeforeIt()
        {
            IntPtr handle = Open15693();
            byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            Assert.NotEqual(0u, Clscrfl_SAM.WriteMultipleBlocksISO15693(handle, TagUid, 26, 3, data));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Clscrfl_SAM.ReadMultipleBlocksISO15693(handle, TagUid, 26, 2));
            Assert.Null(Clscrfl_SAM.ReadMultipleBlocksISO15693(handle, TagUid, 26, 3));
        }
    }
}
