using System;
using Xunit;

namespace MifarePlusCS.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void CreateAndOpenUSBOpenTheReader()
        {
            IntPtr handle = IntPtr.Zero;
            Clscrfl_SAM.Create(ref handle);
            Assert.NotEqual(IntPtr.Zero, handle);
            Assert.Equal("00000000", Clscrfl_SAM.GetState(handle));

            Assert.Null(Record.Exception(() => Clscrfl_SAM.OpenUSB(handle)));
            Assert.Equal("00000001", Clscrfl_SAM.GetState(handle));
        }

        [Fact]
        public void OpenUSBThrowsWithTheStatusOrTheInternalError()
        {
            uint status = Clscrfl_SAM.CLSCRF_OpenUSB(IntPtr.Zero, 0, 0);
            Assert.NotEqual(0u, status);
            Assert.NotEqual(Clscrfl_SAM.InternalError, status);
            Exception nullHandle = Assert.ThrowsAny<Exception>(() => Clscrfl_SAM.OpenUSB(IntPtr.Zero));
            Assert.Contains(status.ToString("X8"), nullHandle.Message);

            IntPtr handle = TestReader.Open();
            Exception again = Assert.ThrowsAny<Exception>(() => Clscrfl_SAM.OpenUSB(handle));
            byte internalError = Clscrfl_SAM.LastInternalError(handle);
            Assert.NotEqual(0, internalError);
            Assert.Contains("0x" + internalError.ToString("X2"), again.Message);
            Assert.DoesNotContain(Clscrfl_SAM.InternalError.ToString("X8"), again.Message);
        }

        [Fact]
        public void OpenComTakesTheNumberAfterCOM()
        {
            IntPtr handle = IntPtr.Zero;
            Clscrfl_SAM.Create(ref handle);
            Assert.NotEqual(0u, Clscrfl_SAM.OpenCom(handle, "LPT1"));
            Assert.Equal(0u, Clscrfl_SAM.OpenCom(handle, "COM3"));
            Assert.Equal("00000001", Clscrfl_SAM.GetState(handle));
        }

        [Fact]
        public void VersionStateAndSignals()
        {
            IntPtr closed = IntPtr.Zero;
            Clscrfl_SAM.Create(ref closed);
            Assert.Equal("", Clscrfl_SAM.GetVersion(closed));
            Assert.NotEqual(0u, Clscrfl_SAM.Sound(closed));
            Assert.Equal(1, Clscrfl_SAM.LastInternalError(closed));

            IntPtr handle = TestReader.Open();
            string version = Clscrfl_SAM.GetVersion(handle);
            Assert.Matches("^( [0-9A-F]{2}){6}$", version);
            Assert.Equal(new byte[] { 0x03, 0x00, 0x00, 0x00 }, Clscrfl_SAM.GetStateBytes(handle));
            Assert.Equal(0u, Clscrfl_SAM.Blink(handle));
            Assert.Equal(0u, Clscrfl_SAM.Sound(handle));
        }

        [Fact]
        public void RFFieldSwitchesOnAndOff()
        {
            IntPtr handle = TestReader.Open();
            Assert.Equal("00000003", Clscrfl_SAM.GetState(handle));
            Assert.Equal(0u, Clscrfl_SAM.ReaderOff(handle));
            Assert.Equal("00000001", Clscrfl_SAM.GetState(handle));
            Assert.Equal(0u, Clscrfl_SAM.ReaderRfOn(handle));
            Assert.Equal("00000003", Clscrfl_SAM.GetState(handle));
            Assert.Equal(0u, Clscrfl_SAM.ReaderRfOff(handle));
            Assert.Equal("00000001", Clscrfl_SAM.GetState(handle));
            Assert.Equal(0u, Clscrfl_SAM.SetRFMode15693(handle));
            Assert.Equal("00004001", Clscrfl_SAM.GetState(handle));
        }

        [Fact]
        public void ConnectToCard14443AGivesTheUID()
        {
            IntPtr handle = TestReader.Open();
            Assert.Equal(TestReader.Uid, Clscrfl_SAM.ConnectToCard14443A(handle));
        }

        [Theory]
        [InlineData(0x18, false, 0)]
        [InlineData(0x20, false, 4)]
        [InlineData(0x40, true, 0)]
        public void ConnectToCardSetsTheTagTypeAndStartsType4(byte sak, bool iso18092, byte tagType)
        {
            IntPtr handle = TestReader.Open();
            Assert.Equal(0u, TestReader.Stub_PutCardA(handle, TestReader.Uid, 7, 0x0042, sak));
            Assert.Equal(TestReader.Uid, Clscrfl_SAM.ConnectToCard(handle));
            Assert.Equal(iso18092, Clscrfl_SAM._fISO18092);
            Assert.Equal(tagType, Clscrfl_SAM._ucTagType);
        }

        [Fact]
        public void AHaltedCardAnswersOnlyTheWakeupWithItsUID()
        {
            IntPtr handle = TestReader.WithCard();
            Assert.Equal(0u, Clscrfl_SAM.HaltCard14443A(handle));
            Assert.Null(Clscrfl_SAM.ConnectToCard14443A(handle));
            Assert.NotEqual(0u, Clscrfl_SAM.WakeupCard14443A(handle, new byte[] { 0x04, 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0x00 }));
            Assert.Equal(0u, Clscrfl_SAM.WakeupCard14443A(handle, TestReader.Uid));
            Assert.Equal(TestReader.Uid, Clscrfl_SAM.ConnectToCard14443A(handle));
        }

        [Fact]
        public void NoCardAnswersAfterReaderOff()
        {
            IntPtr handle = TestReader.Open();
            Assert.Equal(0u, Clscrfl_SAM.ReaderOff(handle));
            Assert.Null(Clscrfl_SAM.ConnectToCard14443A(handle));
            Assert.Null(Clscrfl_SAM.ConnectToCard(handle));
        }

        [Fact]
        public void RequestAnswerToSelectNeedsAnISO14443_4Card()
        {
            Assert.Equal(0u, Clscrfl_SAM.RequestAnswerToSelect(TestReader.WithCard(0x20)));
            Assert.NotEqual(0u, Clscrfl_SAM.RequestAnswerToSelect(TestReader.WithCard(0x18)));
        }
    }
}
