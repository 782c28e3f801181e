using System;
using System.Runtime.InteropServices;
using Xunit;

namespace MifarePlusCS.Tests
{
    public class SamTests
    {
        private static readonly byte[] NotTheCardsKey = { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 };
        private static readonly byte[] CardsKey = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        [Fact]
        public void SetHolderTakesTheReadersHolders()
        {
            IntPtr handle = TestReader.Open();
            Assert.Equal(0u, Clscrfl_SAM.SAMSetHolder(handle, 1));
            Assert.NotEqual(0u, Clscrfl_SAM.SAMSetHolder(handle, 9));
        }

        [Fact]
        public void GetVersionGives31Bytes()
        {
            Assert.Equal(31, Clscrfl_SAM.SAMGetVersion(TestReader.Open(), 0).Length);
        }

        [Fact]
        public void ChangeKeyEntryPICCKeepsTheFieldsItDoesNotChoose()
        {
            IntPtr handle = TestReader.Open();
            ushort settings = 0x0320;
            byte extSettings = 0x0E, mask = 0xFF, sw1 = 0, sw2 = 0;
            IntPtr key = Marshal.AllocHGlobal(16);
            Assert.Equal(0u, Clscrfl_SAM.CLSCRF_SAM_ChangeKeyEntry(handle, 0, 12, 0x02, key, key, key, 0x123456, 3, 4, 5, 6,
                ref settings, 1, 1, 1, ref extSettings, 1, 0, key, ref mask, ref sw1, ref sw2));
            Marshal.FreeHGlobal(key);

            Assert.Equal(0u, Clscrfl_SAM.SAMChangeKeyEntryPICC(handle, 0, 0x02, 12, 1, 7, new byte[16]));

            byte verA = 0, verB = 0, verC = 0, dfKeyNo = 0, cekNo = 0, cekV = 0, kuc = 0;
            uint aid = 0;
            Assert.Equal(0u, Clscrfl_SAM.CLSCRF_SAM_GetKeyEntry(handle, 0, 0x02, 12, ref verA, ref verB, ref verC, ref aid,
                ref dfKeyNo, ref cekNo, ref cekV, ref kuc, ref settings, ref extSettings, ref sw1, ref sw2));
            Assert.Equal(new object[] { 1, 7, 1, 0x123456u, 3, 4, 5, 6, 0x0120, 0x09 },
                new object[] { (int)verA, (int)verB, (int)verC, aid, (int)dfKeyNo, (int)cekNo, (int)cekV, (int)kuc, (int)settings, (int)extSettings });
        }

        [Fact]
        public void MifareStandardAuthWithASAMKey()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.SAMChangeKeyEntryMifareStandard(handle, 0, 20, 0, 3, NotTheCardsKey, CardsKey));
            Assert.Equal(0u, Clscrfl_SAM.SAMMifareStandardAuth(handle, 0, 0, 0x61, 20, 3, TestReader.Uid, 4));
            Assert.Equal(new byte[16], Clscrfl_SAM.MifareStandardRead(handle, 1, 0));
        }

        [Fact]
        public void MifareStandardAuthFailsWithAnotherVersionOrKey()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.SAMChangeKeyEntryMifareStandard(handle, 0, 20, 0, 3, NotTheCardsKey, CardsKey));
            Assert.NotEqual(0u, Clscrfl_SAM.SAMMifareStandardAuth(handle, 0, 0, 0x61, 20, 4, TestReader.Uid, 4));
            Assert.NotEqual(0u, Clscrfl_SAM.SAMMifareStandardAuth(handle, 0, 0, 0x60, 20, 3, TestReader.Uid, 4));
            Assert.Null(Clscrfl_SAM.MifareStandardRead(handle, 1, 0));
        }
    }
}
