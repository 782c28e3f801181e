/*
 * Wraps a native reader library for contactless cards, SAM modules, contact cards and NFC through
 * P/Invoke declarations. A layer of static helpers sits on top and turns the library's
 * pointer-and-status calls into managed arrays, strings and status codes. A caller first gets a
 * reader handle from Create and opens it with OpenUSB or OpenCom. The card and reader helpers then
 * take that handle and pass it straight to the native call, most of them allocating unmanaged
 * buffers with Marshal.AllocHGlobal, copying data in or out and freeing the buffers before
 * returning a uint status or, for data readers, an array that is null on failure. AddressToSector
 * and AddressToBlock map a flat card address to a sector and a block, and three static fields
 * carry state between calls: what ConnectToCard learned about the last activated card, and the
 * alternating header byte that InitTCL resets and TransceiveTCL flips.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MifarePlusCS
{
    /// <summary>
    /// Every member is static, so the three fields at the end of the class are shared by every
    /// reader handle and every thread in the process; two readers driven at once would share the
    /// same TCL toggle and tag type.
    /// </summary>
    public class Clscrfl_SAM
    {
        /// <summary>
        /// Every DllImport below resolves against this file name through the normal DLL search
        /// path. The library is loaded on the first call rather than when the class loads, and each
        /// entry point is the C# method's own name.
        /// </summary>
        private const string ClscrflDll = "Clscrfl_SAM.dll";
        #region Constant

        /// <summary>
        /// Byte counts for the two card families. The 14443 A helpers further down do not use
        /// these; they size their UID buffers at 10 bytes instead.
        /// </summary>
        public const byte CLSCRF_UID_LENGTH_ISO14443_B = 4;     //!< Max length of UID
        public const byte CLSCRF_UID_LENGTH_ISO15693 = 8;       //!< Max length of UID

        /// <summary>
        /// Card type codes; each value is a distinct single bit, and 0x10 and 0x40 are not
        /// assigned.
        /// </summary>
        public const byte CLSCRF_ICC_TYPE_ISO14443A      = 0x01;    //!< ISO/IEC 14443A
        public const byte CLSCRF_ICC_TYPE_ISO14443B      = 0x02;    //!< ISO/IEC 14443B
        public const byte CLSCRF_ICC_TYPE_ISO15693       = 0x04;    //!< ISO/IEC 15693
        public const byte CLSCRF_ICC_TYPE_ICODE_1        = 0x08;    //!< ICODE 1 (not available with SAM)
        public const byte CLSCRF_ICC_TYPE_ISO18000       = 0x20;    //!< ISO/IEC 18000-3 mode 3
        public const byte CLSCRF_ICC_TYPE_RFU            = 0x80;    //!< Reserved for future use

        public const byte CLSCRF_DF_AUTH_TYPE_DES        = 0x00;    //!< Authentication using DES keys
        public const byte CLSCRF_DF_AUTH_TYPE_3DES       = 0x01;    //!< Authentication using 2K3DES keys
        public const byte CLSCRF_DF_AUTH_TYPE_3K3DES     = 0x02;    //!< Authentication using 3K3DES keys
        public const byte CLSCRF_DF_AUTH_TYPE_AES        = 0x03;    //!< Authentication using AES keys

        /// <summary>
        /// The crypto method codes are numbered differently from the authentication types above:
        /// AES is 0x02 here but 0x03 there, and 3K3DES is 0x01 here but 0x02 there, so a value from
        /// one set must not be passed where the other is expected.
        /// </summary>
        public const byte CLSCRF_DF_CRYPTO_METHOD_DES_OR_3DES = 0x00;   //!< DES or 2K3DES encryption
        public const byte CLSCRF_DF_CRYPTO_METHOD_3K3DES      = 0x01;   //!< 3K3DES encryption
        public const byte CLSCRF_DF_CRYPTO_METHOD_AES         = 0x02;   //!< AES encryption

        /// <summary>
        /// Transfer types and the communication settings below use the same three values, 0x00,
        /// 0x01 and 0x03; 0x02 is defined in neither set.
        /// </summary>
        public const byte CLSCRF_DF_TRANSFER_TYPE_PLAIN       = 0x00;   //!< Plain transfer
        public const byte CLSCRF_DF_TRANSFER_TYPE_MACCED      = 0x01;   //!< MACCED transfer - 8 bytes
        public const byte CLSCRF_DF_TRANSFER_TYPE_ENCRYPTED   = 0x03;   //!< Encrypted transfer

        public const byte CLSCRF_DF_COMMUNICATION_SETTINGS_PLAIN     = 0x00;    //!< Communication mode PLAIN
        public const byte CLSCRF_DF_COMMUNICATION_SETTINGS_MACCED    = 0x01;    //!< Communication mode MAC
        public const byte CLSCRF_DF_COMMUNICATION_SETTINGS_ENCRYPTED = 0x03;    //!< Communication mode ENCRYPTED


        /// <summary>
        /// File type codes run from 0x00 to 0x04 with no gaps, one per file kind.
        /// </summary>
        public const byte CLSCRF_DF_FILE_TYPE_DATA_STANDARD             = 0x00;  //!< Standard data file
        public const byte CLSCRF_DF_FILE_TYPE_DATA_BACKUP               = 0x01;  //!< Backup data file
        public const byte CLSCRF_DF_FILE_TYPE_VALUE_WITH_BACKUP         = 0x02;  //!< Value file with backup
        public const byte CLSCRF_DF_FILE_TYPE_LINEAR_RECORD_WITH_BACKUP = 0x03;  //!< Linear record file with backup
        public const byte CLSCRF_DF_FILE_TYPE_CYCLIC_RECORD_WITH_BACKUP = 0x04;  //!< Cyclic record file with backup

        /// <summary>
        /// Access right values fill a four-bit range from 0x00 to 0x0F. Values 0x00 to 0x0D name
        /// the key that must be authenticated, which leaves 0x0E and 0x0F as the two special cases.
        /// </summary>
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_MASTER_KEY = 0x00; //!< Application master key required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_1       = 0x01; //!< Application key 1 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_2       = 0x02; //!< Application key 2 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_3       = 0x03; //!< Application key 3 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_4       = 0x04; //!< Application key 4 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_5       = 0x05; //!< Application key 5 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_6       = 0x06; //!< Application key 6 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_7       = 0x07; //!< Application key 7 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_8       = 0x08; //!< Application key 8 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_9       = 0x09; //!< Application key 9 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_10      = 0x0A; //!< Application key 10 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_11      = 0x0B; //!< Application key 11 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_12      = 0x0C; //!< Application key 12 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_APPLICATION_KEY_13      = 0x0D; //!< Application key 13 required
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_REQUIRED_AUTHENTICATION_WITH_SAME_APPLICATION_KEY    = 0x0E; //!< Use same key as for corresponding operation
        public const byte CLSCRF_DF_CHANGE_KEY_ACCESS_RIGHT_ALL_APPLICATION_KEYS_BUT_MASTER_KEY_ARE_FROZEN      = 0x0F; //!< Change key operation disabled

        /// <summary>
        /// Key types for a key change reuse the 0x00 to 0x02 numbering of the crypto methods above,
        /// with 3K3DES at 0x01 and AES at 0x02.
        /// </summary>
        public const byte CLSCRF_DF_CHANGE_KEY_KEY_TYPE_DES_OR_3DES   = 0x00;   //!< DES, 2K3DES or 3K3DES
        public const byte CLSCRF_DF_CHANGE_KEY_KEY_TYPE_3K3DES        = 0x01;   //!< 3K3DES
        public const byte CLSCRF_DF_CHANGE_KEY_KEY_TYPE_AES           = 0x02;   //!< AES

        /// <summary>
        /// Data rate codes 0x00 to 0x02; each step doubles the rate, from 106 to 212 to 424 kBit/s.
        /// </summary>
        public const byte CLSCRF_PHPAL_I18092MPI_DATARATE_106        = 0x00;    //!< Transmission rate 106 kBit/s
        public const byte CLSCRF_PHPAL_I18092MPI_DATARATE_212        = 0x01;    //!< Transmission rate 212 kBit/s
        public const byte CLSCRF_PHPAL_I18092MPI_DATARATE_424        = 0x02;    //!< Transmission rate 424 kBit/s

        /// <summary>
        /// Frame size codes 0x00 to 0x03; the code is an index, not the size itself, so 0x03 stands
        /// for 254.
        /// </summary>
        public const byte CLSCRF_PHPAL_I18092MPI_FRAMESIZE_64        = 0x00;    //!< Frame Size 64
        public const byte CLSCRF_PHPAL_I18092MPI_FRAMESIZE_128       = 0x01;    //!< Frame Size 128
        public const byte CLSCRF_PHPAL_I18092MPI_FRAMESIZE_192       = 0x02;    //!< Frame Size 198
        public const byte CLSCRF_PHPAL_I18092MPI_FRAMESIZE_254       = 0x03;    //!< Frame Size 254

        public const byte CLSCRF_PHPAL_I18092MPI_DESELECT_DSL        = 0x08;    //!< PICC DSL command code, which initiates Deselect only
        public const byte CLSCRF_PHPAL_I18092MPI_DESELECT_RLS        = 0x0A;    //!< PICC RLS command code, which initiates Deselect and returns PICC to the Power_OFF mode

        /// <summary>
        /// Exchange option word. The low four bits, selected by CLSCRF_PH_EXCHANGE_MODE_MASK, hold
        /// exactly one of these four modes, and the higher bits are independent flags that can be
        /// added on top.
        /// </summary>
        public const ushort CLSCRF_PH_EXCHANGE_DEFAULT             = 0x0000;    //!< Transceive
        public const ushort CLSCRF_PH_EXCHANGE_TXCHAINING          = 0x0001;    //!< Transceive with TxChaining
        public const ushort CLSCRF_PH_EXCHANGE_RXCHAINING          = 0x0002;    //!< Transceive with RxChaining
        public const ushort CLSCRF_PH_EXCHANGE_RXCHAINING_BUFSIZE  = 0x0003;    //!< Transceive with RxChaining and buffer length

        /// <summary>
        /// Worked example: an option of 0x8012 masked with 0x000F gives 0x0002, RX chaining, while
        /// 0x0010 (TX CRC) and 0x8000 (buffered) lie outside the mask and stay as flags.
        /// </summary>
        public const ushort CLSCRF_PH_EXCHANGE_MODE_MASK           = 0x000F;    //!< The mode command mask

        public const ushort CLSCRF_PH_EXCHANGE_LEAVE_BUFFER_BIT    = 0x4000;    //!< Keep data in the MFRC buffer (i.e. do not initiate sending of data from the MFRC buffer)
        public const ushort CLSCRF_PH_EXCHANGE_BUFFERED_BIT        = 0x8000;    //!< Data in the MFRC buffer is used (i.e. the MFRC buffer is not updated with SendData)
        /// <summary>
        /// Buffer combinations built from the two bits above: FIRST is 0x8000, CONT is 0x4000 +
        /// 0x8000 = 0xC000, LAST is 0x4000. The bits do not overlap, so the addition in CONT gives
        /// the same value as an OR.
        /// </summary>
        public const ushort CLSCRF_PH_EXCHANGE_BUFFER_FIRST        = CLSCRF_PH_EXCHANGE_BUFFERED_BIT;
        public const ushort CLSCRF_PH_EXCHANGE_BUFFER_CONT         = (CLSCRF_PH_EXCHANGE_LEAVE_BUFFER_BIT + CLSCRF_PH_EXCHANGE_BUFFERED_BIT);    //!< Use & Keep
        public const ushort CLSCRF_PH_EXCHANGE_BUFFER_LAST         = CLSCRF_PH_EXCHANGE_LEAVE_BUFFER_BIT;

        /// <summary>
        /// The CRC and parity flags are bits 0x10, 0x20 and 0x40, clear of both the mode mask and
        /// the two buffer bits, so they combine with any mode.
        /// </summary>
        public const ushort CLSCRF_PH_EXCHANGE_TX_CRC               = 0x0010;   //!< Enables CRC calculation on Tx data
        public const ushort CLSCRF_PH_EXCHANGE_RX_CRC               = 0x0020;   //!< Enables CRC calculation on Rx data
        public const ushort CLSCRF_PH_EXCHANGE_PARITY               = 0x0040;   //!< Calculates parity bits for Tx data

        /// <summary>
        /// Parameter numbers 0x0000 to 0x0005, one per configurable setting.
        /// </summary>
        public const ushort CLSCRF_PHPAL_I18092MPI_CONFIG_PACKETNO       = 0x0000;   //!< PICC Packet number
        public const ushort CLSCRF_PHPAL_I18092MPI_CONFIG_DID             = 0x0001;   //!< PICC DID Value
        public const ushort CLSCRF_PHPAL_I18092MPI_CONFIG_NAD             = 0x0002;   //!< PICC NAD
        public const ushort CLSCRF_PHPAL_I18092MPI_CONFIG_WT              = 0x0003;   //!< PICC Waiting Time Integer
        public const ushort CLSCRF_PHPAL_I18092MPI_CONFIG_FSL             = 0x0004;   //!< PICC Frame Size
        public const ushort CLSCRF_PHPAL_I18092MPI_CONFIG_MAXRETRYCOUNT   = 0x0005;   //!< PICC Max Retry Count in case of error occurrence

        /// <summary>
        /// Ten bytes, the size a caller must allocate for an NFCID3 buffer.
        /// </summary>
        public const byte CLSCRF_PHPAL_I18092MPI_NFCID3_LENGTH           = 0x0A;    //!< Length of the NFCID3 array

        /// <summary>
        /// Status value that ThrowException handles on its own: when a call returns it, the
        /// reader's own error byte is fetched with CLSCRF_GetLastInternalError and put into the
        /// exception message in place of the status.
        /// </summary>
        public const uint InternalError = 0x80100001;         //!< Internal Error
        /// <summary>
        /// Success status. The helpers below compare results against the literal 0, which has the
        /// same value.
        /// </summary>
        public const int         RES_SUSSESS = 0;

        /// <summary>
        /// Every import returns a uint status; the helpers below treat 0 as success and any other
        /// value as an error code. This one writes its count into the int behind piCardsCount and
        /// needs no reader handle.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Cards_GetCount(ref int piCardsCount);

        /// <summary>
        /// Stores a new reader handle through the ref parameter. Create below wraps this call and
        /// throws on a nonzero status; the handle it produces is what every pReader or handle
        /// parameter further down expects.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Create(ref IntPtr handle);
        
        [DllImport(ClscrflDll)]
        [Obsolete("Метод вызывает ошибку в библиотеке!")]
        public static extern uint CLSCRF_Destroy(IntPtr handle);

        /// <summary>
        /// The open calls differ in how the device is found: OpenRS takes a port index and a baud
        /// rate, OpenUSB a device index, OpenETH a port and an IP string pointer, OpenPCSC a
        /// reader-name pointer. String arguments are raw IntPtr, so the caller marshals them and
        /// frees them after the call.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_OpenRS (IntPtr handle, uint dwIndex, uint dwBaudrate, uint dwLogFile);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_OpenUSB (IntPtr pReader, uint dwIndex, uint dwLogFile);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_OpenETH (IntPtr pReader, uint dwPort, IntPtr szIP, uint dwLogFile);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_OpenPCSC (IntPtr pReader, IntPtr szName, uint dwLogFile);

        /// <summary>
        /// The bool return is marshaled by default as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern bool CLSCRF_IsOpened (IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Close (IntPtr pReader);

        /// <summary>
        /// ref parameters are passed as pointers that the library can read and write, so the
        /// initial value reaches the native side and the result comes back in the same variable.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_GetIOTimeout (IntPtr pReader, ref uint pdwTimeout);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SetIOTimeout (IntPtr pReader, uint dwTimeout);

        /// <summary>
        /// LastInternalError below wraps this call and turns a failed read into 0.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_GetLastInternalError (IntPtr pReader, ref byte pbError);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_GetState (IntPtr pReader, ref uint pdwState);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Mfrc_On (IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Mfrc_Off (IntPtr pReader);

        /// <summary>
        /// Output buffers passed as IntPtr must be allocated by the caller and be large enough;
        /// GetVersion below gives this call 6 bytes.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Get_Mfrc_Version (IntPtr pReader, IntPtr pbMfrcVersion);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Get_Mfrc_Serial_Number (IntPtr pReader, IntPtr pbMfrcSN);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Get_ReaderID (IntPtr pReader, IntPtr pbReaderID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Reader_Restart (IntPtr pReader, IntPtr pbReaderID);

        /// <summary>
        /// ReaderRfOn and ReaderRfOff both go through this call and differ only in usDelay, 10 and
        /// 0.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Mfrc_Rf_Off_On (IntPtr pReader, ushort usDelay);

        /// <summary>
        /// SetRFMode14443A passes 0x00 and SetRFMode15693 passes 0x40 as bRfMode.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Mfrc_Set_Rf_Mode (IntPtr pReader, byte bRfMode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Sound(IntPtr pReader, byte nBeepCount);

        /// <summary>
        /// Blink passes IndicatorState values cast to byte for both the blink color and the color
        /// left afterwards.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Led (IntPtr pReader, byte bBlinkColor, byte bBlinkCount, byte bPostColor);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Switches (IntPtr pReader, byte ucControl);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_UART_Baudrate (IntPtr pReader, uint dwBaudrate);

        /// <summary>
        /// The message pointer and its length travel separately, and the length is a byte, so one
        /// message holds at most 255 bytes.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SetIndicatorMessage (IntPtr pReader, IntPtr lpMessage, byte ucMessageLength, uint dwInfiniteLoop, uint dwLineIndex, uint dwMode, byte ucRepeats);

        /// <summary>
        /// pdwUIDLength is in-out: the helpers pass 7 in and afterwards copy out as many bytes as
        /// the library reports, from a 10-byte buffer.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Activate_Idle_A(IntPtr pReader, ref ushort usATQ, ref byte bSAK, IntPtr pbUID, ref uint pdwUIDLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Halt_A(IntPtr pReader);

        /// <summary>
        /// Unlike the idle activation, the UID and its length are inputs here, and ATQ and SAK come
        /// back through the ref parameters.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Activate_Wakeup_A(IntPtr pReader, IntPtr pbUID, uint UIDLength, ref ushort usATQ, ref byte bSAK);

        /// <summary>
        /// The B activations return their card data as uint values through ref parameters rather
        /// than through a buffer.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Activate_Idle_B(IntPtr pReader, byte bAfi, byte bSni, ref uint dwPUPI, ref uint dwAppData, ref uint dwProtInfo, ref uint dwCardCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Attrib_B(IntPtr pReader, IntPtr pbPUPI, byte bParam1, byte bParam2, byte bParam3, byte bParam4, IntPtr pbHigherLayerBuf, uint dwHLBufSize, ref uint dwHLInfLength, IntPtr pbMbliCid);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Halt_B(IntPtr pReader, IntPtr pbPUPI);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Activate_Wakeup_B(IntPtr pReader, byte bAfi, byte bSni, ref uint dwPUPI, ref uint dwAppData, ref uint dwProtInfo, ref uint dwCardCount);

        /// <summary>
        /// The 15693 calls take a flags byte and a command byte ahead of their own arguments;
        /// FindAllTags15693 below calls CLSCRF_FindAllTags_15693 with 0x00 for both flags and AFI.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Inventory_15693(IntPtr pReader, byte bFlags, byte bInventory, byte bAfi, byte bMaskLen, IntPtr pbMaskVal, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_FindAllTags_15693(IntPtr pReader, byte bFlags, byte bAfi, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Stay_Quiet_15693(IntPtr pReader, byte bFlags, byte bStayQuiet, IntPtr pbUID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Select_15693(IntPtr pReader, byte bFlags, byte bSelect, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ResetToReady_15693(IntPtr pReader, byte bFlags, byte bResetToReady, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        /// <summary>
        /// Of the Mifare Standard key calls, MifareStandardLoadKey goes through WriteKeyToE2 and
        /// MifareStandardAuth through AuthE2; the coded, direct and record-number variants are
        /// available here but no helper in this class calls them.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_HostCodeKey(IntPtr pReader, IntPtr pbUncoded, IntPtr pbCoded);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_AuthKey(IntPtr pReader, byte bKeyType, IntPtr pbUID, uint dwSector, IntPtr pbCodedKey);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_AuthKeyDirect(IntPtr pReader, byte bKeyType, IntPtr pbUID, uint dwSector, IntPtr pbKey);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_WriteKeyToE2(IntPtr pReader, byte bKeyType, uint dwE2RecNo, IntPtr pbUncoded);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_AuthE2Ex(IntPtr pReader, byte bKeyType, IntPtr pbUID, uint dwE2RecNo, uint dwSector);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_AuthE2(IntPtr pReader, byte bKeyType, IntPtr pbUID, uint dwSector);

        /// <summary>
        /// Sector and block are passed separately as uint. MifareStandardRead and
        /// MifareStandardWrite exchange 16-byte buffers with these two calls.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_Read(IntPtr pReader, uint dwSector, uint dwBlock, IntPtr pbRecvBuffer);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_Write(IntPtr pReader, uint dwSector, uint dwBlock, IntPtr pbSendBuffer);

        /// <summary>
        /// Value operations name a source and a target block within one sector.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_Decrement(IntPtr pReader, uint dwSector, uint dwSourceBlock, uint dwValue, uint dwTargetBlock);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_Increment(IntPtr pReader, uint dwSector, uint dwSourceBlock, uint dwValue, uint dwTargetBlock);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_Restore(IntPtr pReader, uint dwSector, uint dwSourceBlock, uint dwTargetBlock);

        /// <summary>
        /// Besides the byte buffers, the custom exchange carries a count of valid bits in the last
        /// transmitted byte and returns the same count for the last received byte.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_CustomExchange(IntPtr pReader, ushort wOption, IntPtr pbSendBuffer, uint dwSendLength, byte bTxLastBitsCount, uint dwTimeout, IntPtr pbRecvBuffer, ref uint dwRecvLength, ref byte pRxLastBitsCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_EV1_PersonalizeUid(IntPtr pReader, byte ucUidMode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareStandard_EV1_SetLoadModulationType(IntPtr pReader, byte ucModType);

        /// <summary>
        /// The Ultralight helpers below give both calls 16-byte buffers.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralight_Read(IntPtr pReader, byte ucPage, IntPtr pbRecvBuffer);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralight_Write(IntPtr pReader, byte ucPage, IntPtr pbSendBuffer);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightC_WriteKey(IntPtr pReader, uint dwKeyFlashAddress);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightC_Authenticate(IntPtr pReader, uint dwKeyFlashAddress);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_GetVersion(IntPtr pReader, IntPtr pbVersion);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_Read(IntPtr pReader, byte ucPageAddress, IntPtr pData);

        /// <summary>
        /// ReadFast takes a start and end page and reports the number of bytes read through
        /// pdwSizeRead.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_ReadFast(IntPtr pReader, byte ucPageStart, byte ucPageEnd, ref uint pdwSizeRead, IntPtr pData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_Write(IntPtr pReader, byte ucPageAddress, IntPtr pData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_ReadCounter(IntPtr pReader, byte ucCounterNumber, ref uint dwCounterValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_IncrementCounter(IntPtr pReader, byte ucCounterNumber, uint dwCounterValue);

        /// <summary>
        /// The password goes by ref; MifareUltralightEV1Authenticate passes its own parameter, so a
        /// value the library writes back never reaches the caller's variable.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_AuthenticatePassword(IntPtr pReader, ref uint pPassword, ref ushort pPasswordAcknowledge);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_ReadSignature(IntPtr pReader, byte ucAddr, IntPtr pSignature);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_CheckTearingEvent(IntPtr pReader, byte ucCounterNumber, ref byte ucValidFlagByte);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareUltralightEV1_VirtualCardSupportLast(IntPtr pReader, IntPtr pIID, IntPtr pPCDCAPS, ref byte ucVirtualCardTypeIdentifier);

        /// <summary>
        /// Each 15693 block call returns the card's error code through bErrorCode separately from
        /// the uint status. The helpers below treat a call as failed when either is nonzero.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ReadSingleBlock_15693(IntPtr pReader, byte bFlags, byte bReadSingleBlock, IntPtr pbUID, byte bBlockNumber, ref byte bOutFlags, ref byte bBlockSecurityStatus, IntPtr pbData, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteSingleBlock_15693(IntPtr pReader, byte bFlags, byte bWriteSingleBlock, IntPtr pbUID, byte bBlockNumber, IntPtr pbData, ref byte bOutFlags, ref byte bErrorCode);

        /// <summary>
        /// WriteMultipleBlocksISO15693 below does not use this import; it writes one block at a
        /// time through CLSCRF_WriteSingleBlock_15693.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteMultipleBlocks_15693(IntPtr pReader, byte bFlags, byte bWriteMultipleBlocks, IntPtr pbUID, byte bBlockNumber, byte bBlocksCount, IntPtr pbData, ref byte pbFlags, ref byte pbErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_LockBlock_15693(IntPtr pReader, byte bFlags, byte bLockBlock, IntPtr pbUID, byte bBlockNumber, ref byte bOutFlags, ref byte bErrorCode);

        /// <summary>
        /// ucNumberOfBlocks is in-out: ReadMultipleBlocksISO15693 below sizes its result from the
        /// value left in it after the call.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ReadMultipleBlocks_15693(IntPtr pReader, byte ucFlags, byte ucReadMultipleBlock, IntPtr pbUID, byte ucFirstBlockNumber, ref byte ucNumberOfBlocks, ref byte ucOutFlags, IntPtr pbBlockSecurityStatus, IntPtr pbData, ref byte ucErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteAFI_15693(IntPtr pReader, byte bFlags, byte bWriteAFI, IntPtr pbUID, byte bAFI, ref byte bOutFlags, ref byte pbErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_LockAFI_15693(IntPtr pReader, byte bFlags, byte bLockAFI, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteDSFID_15693(IntPtr pReader, byte bFlags, byte bWriteDSFID, IntPtr pbUID, byte bDSFID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_LockDSFID_15693(IntPtr pReader, byte bFlags, byte bLockDSFID, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        /// <summary>
        /// System information comes back through separate ref fields, with the memory size as a
        /// uint.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_GetSystemInfo_15693(IntPtr pReader, byte bFlags, byte bGetSystemInfo, IntPtr pbUID, ref byte bOutFlags, ref byte pbInfoFlags, ref byte pbDSFID, ref byte pbAFI, ref uint bMemorySize, ref byte bICReference, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_GetMultipleBSS_15693(IntPtr pReader, byte bFlags, byte bGetMultipleBSS, IntPtr pbUID, byte bFirstBlockNumber, ref byte bNumberOfBlocks, ref byte bOutFlags, IntPtr pbBlockSecurityStatus, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SetEAS_15693(IntPtr pReader, byte bFlags, byte bSetEAS, byte bICMfgCode, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ResetEAS_15693(IntPtr pReader, byte bFlags, byte bResetEAS, byte bICMfgCode, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_LockEAS_15693(IntPtr pReader, byte bFlags, byte bLockEAS, byte bICMfgCode, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_EASAlarm_15693(IntPtr pReader, byte bFlags, byte bEASAlarm, byte bICMfgCode, IntPtr pbUID, ref byte bOutFlags, IntPtr pbEASData, ref byte bErrorCode);

        /// <summary>
        /// The password, destroy and privacy calls take a dwRandomNumber argument of the same type
        /// that GetRandomNumber returns through pdwRandomNumber.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_GetRandomNumber(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, ref uint pdwRandomNumber, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_SetPassword(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, byte ucPasswordIdentifier, uint dwPassword, uint dwRandomNumber, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_WritePassword(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, byte ucPasswordIdentifier, uint dwPassword, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_LockPassword(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, byte ucPasswordIdentifier, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_PasswordProtectEAS_AFI(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_64BitProtection(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_ProtectPage(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, byte ucProtectionPointerAddress, byte ucExtendedProtectionStatus, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_LockPageProtectionCondition(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, byte ucProtectionPointerAddress, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_Destroy(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, uint dwPassword, uint dwRandomNumber, ref byte bOutFlags, ref byte bErrorCode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_15693_ICode_EnablePrivacy(IntPtr pReader, byte bFlags, byte bICMfgCode, IntPtr pbUID, uint dwPassword, uint dwRandomNumber, ref byte bOutFlags, ref byte bErrorCode);

        /// <summary>
        /// DirectIO_Card sends a raw frame to the card with a timeout; TransceiveTCL below uses it
        /// with a 1000 timeout and a 1024-byte receive buffer.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_DirectIO_Reader (IntPtr pReader, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_DirectIO_Card (IntPtr pReader, IntPtr pbSendBuffer, uint uiSendLength, uint uiTimeout, IntPtr pbRecvBuffer, ref uint uiRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_GetIOAddress (IntPtr pReader, ref byte bIOAddr);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SetIOAddress (IntPtr pReader, byte bIOAddr);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ReadDeviceAddress (IntPtr pReader, ref byte bDevAddr);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteDeviceAddress (IntPtr pReader, byte bDevAddr);

        /// <summary>
        /// Passwords and file names are passed as raw pointers, and LoadAESKeysFromFile reports the
        /// number of keys it read through ldKeysCount.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_SaveAESKeysToFile (IntPtr pReader, IntPtr pbIV, IntPtr pbKeys, uint dwKeysCount, IntPtr lsPassword);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_GenerateAndSaveAESKeysToFile (IntPtr pReader, uint dwKeysCount, IntPtr lsPassword);

        [DllImport (ClscrflDll)]
        public static extern uint CLSCRF_Crypto_LoadAESKeysFromFile(IntPtr pReader, IntPtr lsFileName, IntPtr lsPassword, ref uint ldKeysCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_WriteFlash_AESKeys (IntPtr pReader, uint dwStartKey, uint dwKeysCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_SetEncryptionMode (IntPtr pReader, int fEncryptionMode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_GetEncryptionMode (IntPtr pReader, ref int pfEncryptionMode);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_GetAESKeysCount (IntPtr pReader, ref uint dwKeysCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_GetAESKey (IntPtr pReader, uint dwKeyIndex, IntPtr lpKey);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_Crypto_AuthenticateReader (IntPtr pReader, byte ucAuthType, uint dwKeyNumber);

        /// <summary>
        /// WriteFlashValue below always hands 16 bytes to CLSCRF_WriteFlashValue.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_EraseFlash (IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteFlashValue (IntPtr pReader, uint dwAddress, IntPtr pbValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_CheckFlashValueFilled (IntPtr pReader, uint dwFlashAddr, ref byte bStatus);

        /// <summary>
        /// Memory type, address and length are all bytes, so one call covers at most 255 bytes
        /// starting below address 256.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_WriteReaderConfig (IntPtr pReader, byte ucMemType, byte ucAddress, byte ucLength, IntPtr pbValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ReadReaderConfig (IntPtr pReader, byte ucMemType, byte ucAddress, byte ucLength, IntPtr pbValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ResetReaderConfig (IntPtr pReader, byte ucMemType, byte ucAddress, byte ucLength);

        /// <summary>
        /// RequestAnswerToSelect below calls RATS with CID 0 and a 37-byte ATS buffer.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443A_4_RATS (IntPtr pReader, byte ucCID, IntPtr pbATS);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443A_4_PPS (IntPtr pReader, byte ucCID, byte ucBaudrate);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443A_4_Activate (IntPtr pReader, byte ucCID, byte ucBaudrate, IntPtr pbATS);

        /// <summary>
        /// The combined activation returns the A results (ATQ, SAK, ATS, UID) and the B results
        /// (MBLI, ATQB) through one call, with both lengths as ref bytes.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443_ActivateEx(IntPtr pReader, byte ucCardStandard, byte ucCID, byte ucBaudrate, byte ucRfOffTime, byte ucRfOnPause, byte ucDisableTCLSwitch, byte ucAFI, byte ucExtATQ, byte ucSni, ref ushort bATQ, ref byte ucSAK, IntPtr pbATS, IntPtr pbUID, ref byte ucUIDLength, IntPtr pucMBLI, IntPtr pbATQB, ref byte ucATQBLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443A_ActivateEx(IntPtr pReader, byte ucCID, byte ucBaudrate, byte ucRfOffTime, byte ucRfOnPause, byte ucDisableTCLSwitch, ref ushort bATQ, ref byte ucSAK, IntPtr pbATS, IntPtr pbUID, ref byte ucUIDLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443B_ActivateEx(IntPtr pReader, byte ucCID, byte ucBaudrate, byte ucRfOffTime, byte ucRfOnPause, byte ucDisableTCLSwitch, byte ucAFI, byte ucExtATQ, byte ucSni, ref uint dwPUPI, ref uint dwAppData, ref uint dwProtInfo, ref byte ucProtInfoLength, IntPtr pucMBLI);

        /// <summary>
        /// Receive length is in-out: the caller passes the buffer size and gets back the number of
        /// bytes received.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO14443_4_Exchange (IntPtr pReader, uint dwOption, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        /// <summary>
        /// Two ways to write perso data: from a flash address or from an explicit buffer. The
        /// helpers below use only the explicit form, with 16 bytes.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_WritePerso (IntPtr pReader, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, uint dwValueFlashAddress);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_WritePersoExplicit (IntPtr pReader, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, IntPtr pbData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_CommitPerso (IntPtr pReader);

        /// <summary>
        /// The flash-address authentication is a uint here, while the EV1 variant further down
        /// takes a ushort.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_Authenticate (IntPtr pReader, byte ucAuthType, byte ucKeyType, byte ucSectorNumber, uint usKeyFlashAddress, byte ucLenCap, IntPtr pbPCDCap);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_AuthenticateDirect (IntPtr pReader, byte ucAuthType, byte ucKeyType, byte ucSectorNumber, IntPtr pbKey, byte ucLenCap, IntPtr pbPCDCap);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_MultiBlockRead (IntPtr pReader, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_MultiBlockWrite (IntPtr pReader, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData);

        /// <summary>
        /// MifarePlusReadData and MifarePlusWriteData below size these buffers at 16 bytes per
        /// block.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_ReadData (IntPtr pReader, byte ucEncryptionMode, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_WriteData (IntPtr pReader, byte ucEncryptionMode, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_Increment (IntPtr pReader, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_Decrement (IntPtr pReader, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_Transfer (IntPtr pReader, byte ucEncryptionMode, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_IncrementTransfer (IntPtr pReader, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_DecrementTransfer (IntPtr pReader, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_Restore (IntPtr pReader, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_VirtualCardSupport (IntPtr pReader, IntPtr pIID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_VirtualCardSupportLast (IntPtr pReader, IntPtr pIID, uint dwKencFlashAddress, uint dwKmacFlashAddress, byte ucLenCap, IntPtr pbPcdCap, ref byte ucInfo, ref ushort pPiccCap, IntPtr pPaddedUID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_VirtualCardSelect (IntPtr pReader, uint dwKselFlashAddress, ref ushort pPiccCap, IntPtr pPaddedUID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_VirtualCardDeselect (IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlus_ProximityCheck (IntPtr pReader, uint dwKproxFlashAddress);

        /// <summary>
        /// The EV1 perso write takes a block count, unlike the single-block WritePersoExplicit
        /// above.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_WritePerso(IntPtr pReader, byte ucT_CL, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_CommitPerso(IntPtr pReader, byte ucOption, byte ucT_CL);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_GetVersion(IntPtr pReader, IntPtr pbVerInfo);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_ReadSignature(IntPtr pReader, byte ucT_CL, byte ucAddr, IntPtr pbSignature);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_Authenticate(IntPtr pReader, byte ucSL, byte ucT_CL, byte ucAuthType, byte ucKeyType, byte ucSectorNumber, ushort usKeyFlashAddress, byte ucLenDIV, IntPtr pbDIV, byte ucLenCap, IntPtr pbPCDCap, IntPtr pbRCOut, IntPtr pbTCOut);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_AuthenticateDirect(IntPtr pReader, byte ucSecLevel, byte ucT_CL, byte ucAuthType, byte ucKeyType, byte ucSectorNumber, IntPtr pbKey, byte ucLenDIV, IntPtr pbDIV, byte ucLenCap, IntPtr pbPcdCap, IntPtr pbRetPiccCap);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_CommitReaderID(IntPtr pReader, byte ucSectorNumber, byte ucBlockNumber, byte ucTMACNumber, uint dwFlashKeyNumber, IntPtr pbEncTMRI);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_ReadData(IntPtr pReader, byte ucEncryptionMode, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData);

        /// <summary>
        /// EV1 writes and transfers return a MAC counter by ref and a MAC value through a caller
        /// buffer.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_WriteData(IntPtr pReader, byte ucEncryptionMode, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData, ref uint dwMACCounter, IntPtr pMACValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_Increment(IntPtr pReader, byte ucMAConResponse, byte ucSourceSectorNumber, byte ucSourceBlockNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_Decrement(IntPtr pReader, byte ucMAConResponse, byte ucSourceSectorNumber, byte ucSourceBlockNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_Transfer(IntPtr pReader, byte ucMAConResponse, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, ref uint dwMACCounter, IntPtr pMACValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_IncrementTransfer(IntPtr pReader, byte ucMAConResponse, byte ucSourceSectorNumber, byte ucSourceBlockNumber, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, uint dwValue, ref uint dwMACCounter, IntPtr pMACValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_DecrementTransfer(IntPtr pReader, byte ucMAConResponse, byte ucSourceSectorNumber, byte ucSourceBlockNumber, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, uint dwValue, ref uint dwMACCounter, IntPtr pMACValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_Restore(IntPtr pReader, byte ucMAConResponse, byte ucSourceSectorNumber, byte ucSourceBlockNumber);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_VirtualCardSupportLastISOL3(IntPtr pReader, IntPtr pIID, IntPtr pbPcdCapL3, IntPtr pucInfo);

        /// <summary>
        /// ucGenRndC selects whether the library generates the random value placed in pbRndC.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_ProximityCheck(IntPtr pReader, byte ucSteps, uint dwPcKeyNr, byte ucGenRndC, IntPtr pbRndC);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_ISOSelectExternalAuthenticate(IntPtr pReader, uint dwEncKeyNr, uint dwMacKeyNr, byte ucLenIID, IntPtr pbIID, ref uint dwVCDataLength, IntPtr pbVCData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_ISOSelect(IntPtr pReader, uint dwEncKeyNr, byte ucLenIID, IntPtr pbIID, ref uint dwVCDataLength, IntPtr pbVCData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_AuthenticateSectorSwitch(IntPtr pReader, byte ucL1L3, uint dwSSKeyNr, byte ucSector, uint dwSKeyBNr, byte ucLSS, IntPtr pbDISS, byte ucLSK, IntPtr pbDISK);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_MF_PersonalizeUID(IntPtr pReader, byte ucUidType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifarePlusEV1_SetConfigSL1(IntPtr pReader, byte ucT_CL_Disable);

        /// <summary>
        /// The DESFire calls act on the card through the reader handle; key, settings and data
        /// arguments are caller buffers.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ClearAuthState(IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_Authenticate(IntPtr pReader, byte ucAuthType, IntPtr pKey, byte ucKeyNumber);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_SetTransferType(IntPtr pReader, byte ucTransferType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ChangeKeySettings(IntPtr pReader, IntPtr pMasterKeySettings);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetKeySettings(IntPtr pReader, IntPtr pKeyData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ChangeKey(IntPtr pReader, IntPtr pKeyData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetKeyVersion(IntPtr pReader, byte ucKeyNumber, ref byte ucKeyVersion);

        /// <summary>
        /// AID values are passed by ref uint, that is as a pointer to a four-byte value, even where
        /// the call only reads them.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CreateApplication(IntPtr pReader, ref uint AID, IntPtr pKeySett1, IntPtr pKeySett2, ref ushort IsoFileID, IntPtr pIso7816DfName, int iIso7816DfNameLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_DeleteApplication(IntPtr pReader, ref uint AID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetApplicationIDs(IntPtr pReader, IntPtr pAIDs, ref byte ucApplicationsCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetDFNames(IntPtr pReader, IntPtr pDFNames, ref byte ucDFNamesCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_SelectApplication(IntPtr pReader, ref uint AID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_FormatPICC(IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetVersion(IntPtr pReader, IntPtr pHWInfo, IntPtr pSWInfo, IntPtr pMoreInfo);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_FreeMemory(IntPtr pReader, ref uint dwMemSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_SetConfiguration(IntPtr pReader, IntPtr pCfg);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetCardUID(IntPtr pReader, IntPtr pUID);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetFileIDs(IntPtr pReader, IntPtr pFileIDs, ref byte ucFilesCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetISOFileIDs(IntPtr pReader, IntPtr pISOFileIDs, ref byte ucFilesCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetFileSettings(IntPtr pReader, byte ucFileNumber, IntPtr pFileSettings);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ChangeFileSettings(IntPtr pReader, byte ucFileNumber, byte ucCommSettings, IntPtr pAccessRights);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CreateStdDataFile(IntPtr pReader, byte ucFileNumber, IntPtr pISOFileID, byte ucCommSettings, IntPtr pAccessRights, uint dwFileSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CreateBackupDataFile(IntPtr pReader, byte ucFileNumber, IntPtr pISOFileID, byte ucCommSettings, IntPtr pAccessRights, uint dwFileSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CreateValueFile(IntPtr pReader, byte ucFileNumber, byte ucCommSettings, IntPtr pAccessRights, uint dwLowerLimit, uint dwUpperLimit, uint dwValue, IntPtr pLimitedCreditEnabled);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CreateLinearRecordFile(IntPtr pReader, byte ucFileNumber, IntPtr pISOFileID, byte ucCommSettings, IntPtr pAccessRights, uint dwRecordSize, uint dwMaxNumOfRecords);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CreateCyclicRecordFile(IntPtr pReader, byte ucFileNumber, IntPtr pISOFileID, byte ucCommSettings, IntPtr pAccessRights, uint dwRecordSize, uint dwMaxNumOfRecords);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_DeleteFile (IntPtr pReader, byte ucFileNumber);

        /// <summary>
        /// dwLength is the amount requested; dwDataLength returns the amount actually placed in
        /// pData.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ReadData (IntPtr pReader, byte ucFileNumber, uint dwOffset, uint dwLength, IntPtr pData, ref uint dwDataLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_WriteData (IntPtr pReader, byte ucFileNumber, uint dwOffset, uint dwLength, IntPtr pData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_GetValue (IntPtr pReader, byte ucFileNumber, ref uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_Credit (IntPtr pReader, byte ucFileNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_Debit (IntPtr pReader, byte ucFileNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_LimitedCredit (IntPtr pReader, byte ucFileNumber, uint dwValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_WriteRecord (IntPtr pReader, byte ucFileNumber, uint dwOffset, uint dwLength, IntPtr pData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ReadRecords (IntPtr pReader, byte ucFileNumber, uint dwRecordOffset, uint dwRecordsCount, uint dwRecordSize, IntPtr pData, ref uint dwDataLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_ClearRecordFile (IntPtr pReader, byte ucFileNumber);

        /// <summary>
        /// Commit and abort take only the handle.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_CommitTransaction(IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_MifareDesFire_AbortTransaction(IntPtr pReader);

        /// <summary>
        /// NFC663 activation sends the initiator NFCID3 and general bytes and returns the ATR
        /// through a buffer with an in-out length.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_ActivateCard(IntPtr pReader, IntPtr Nfcid3i, byte Did, byte NadEnable, byte Nad, byte Dsi, byte Dri, byte Fsl, byte GiLength, IntPtr Gi, IntPtr pbATR, ref uint dwATRLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_Deselect(IntPtr pReader, byte DeselectCommand);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_Exchange(IntPtr pReader, uint dwOption, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_ResetProtocol(IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_AttributeRequest(IntPtr pReader, IntPtr Nfcid3i, byte Did, byte NadEnable, byte Nad, byte Fsl, byte GiLength, IntPtr Gi, IntPtr pbATR, ref uint dwATRLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_ParameterSelect(IntPtr pReader, byte Dsi, byte Dri, byte Fsl);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_PresenceCheck(IntPtr pReader);

        /// <summary>
        /// The parameter value is passed in by value despite its pd prefix; GetConfig returns it by
        /// ref.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_SetConfig(IntPtr pReader, uint dwParameterNumber, uint pdwParameterValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_GetConfig(IntPtr pReader, uint dwParameterNumber, ref uint dwParameterValue);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_GetSerialNo(IntPtr pReader, IntPtr NFCID3);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_E2_Read(IntPtr pReader, uint dwAddr, byte ucLength, IntPtr pData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_E2_Write(IntPtr pReader, uint dwAddr, byte ucData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC663_E2_WritePage(IntPtr pReader, uint dwAddr, byte ucLength, IntPtr pData);

        /// <summary>
        /// TDA8029 calls exchange buffers with in-out receive lengths like the other APDU calls.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_TDA8029_APDU(IntPtr pReader, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_TDA8029_Exchange(IntPtr pReader, byte ucCommand, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_TDA8029_Reset(IntPtr pReader, byte ucInterval);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_TDA8029_GetStatus(IntPtr pReader, ref byte ucStatus);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_TDA8029_GetATR(IntPtr pReader, IntPtr pbATRBuffer, ref uint dwATRLength);

        /// <summary>
        /// Message_Create stores a new message handle through phNDEFMessage; that handle is passed
        /// to the other Message calls and released with Message_Destroy. Like the records and links
        /// below, these calls take no reader handle.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_Create(IntPtr lpMsgDataBytes, uint dwMsgDataLength, ref IntPtr phNDEFMessage);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_GetRecordsCount(IntPtr hNDEFMessage, ref uint dwRecordsCount);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_GetDataSize(IntPtr hNDEFMessage, ref uint dwDataSize);

        /// <summary>
        /// GetData takes a pointer with no length, so the caller sizes the buffer beforehand;
        /// GetDataSize reports a byte count for this purpose.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_GetData(IntPtr hNDEFMessage, IntPtr lpData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_AddRecord(IntPtr hNDEFMessage, IntPtr hNDEFRecord);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_AddRecordEmpty(IntPtr hNDEFMessage);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_AddRecordText(IntPtr hNDEFMessage, IntPtr lpwstrText, IntPtr lpwstrEncoding);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_AddRecordUri(IntPtr hNDEFMessage, IntPtr lpwstrUri);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_AddRecordMimeMedia(IntPtr hNDEFMessage, IntPtr lpwstrMimeType, IntPtr lpPayload, uint dwPayloadLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_AddRecordMimeMediaText(IntPtr hNDEFMessage, IntPtr lpwstrMimeType, IntPtr lpwstrText);

        /// <summary>
        /// GetRecord stores a record handle through phNDEFRecord by index.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_GetRecord(IntPtr hNDEFMessage, uint dwRecordIndex, ref IntPtr phNDEFRecord);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Message_Destroy(IntPtr hNDEFMessage);

        /// <summary>
        /// Record handles follow the same pattern as messages: Record_Create stores the handle, the
        /// Get calls fill caller buffers, and Record_Destroy releases it.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_Create(ref IntPtr phNDEFRecord);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetDataSize(IntPtr hNDEFRecord, ref uint dwDataSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetTnf(IntPtr hNDEFRecord, ref byte ucTnf);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_SetTnf(IntPtr hNDEFRecord, byte ucTnf);

        /// <summary>
        /// Type, payload and id each have a length call, because their Get calls take only a
        /// pointer.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetTypeLength(IntPtr hNDEFRecord, ref uint dwTypeLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetType(IntPtr hNDEFRecord, IntPtr lpTypeData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetTypeStr(IntPtr hNDEFRecord, IntPtr lpwstrType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_SetType(IntPtr hNDEFRecord, IntPtr lpTypeData, uint dwTypeLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_SetTypeStr(IntPtr hNDEFRecord, IntPtr lpwstrType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetPayloadLength(IntPtr hNDEFRecord, ref uint dwPayloadLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetPayload(IntPtr hNDEFRecord, IntPtr lpPayloadData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetPayloadText(IntPtr hNDEFRecord, IntPtr lpwstrText);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetPayloadUri(IntPtr hNDEFRecord, IntPtr lpwstrUri);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_SetPayload(IntPtr hNDEFRecord, IntPtr lpPayloadData, uint dwPayloadLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetIdLength(IntPtr hNDEFRecord, ref uint pdwIdLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetId(IntPtr hNDEFRecord, IntPtr lpIdData);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_GetIdStr(IntPtr hNDEFRecord, IntPtr lpwstrId);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_SetId(IntPtr hNDEFRecord, IntPtr lpIdData, uint dwIdLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_NDEF_Record_Destroy(IntPtr hNDEFRecord);

        /// <summary>
        /// An LLCP link is created from a reader handle, and a SNEP handle is created from an LLCP
        /// link handle, so the three form a chain: reader, link, SNEP.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_Create (IntPtr pReader, ref IntPtr phLLCPLink);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_SetTimeout (IntPtr hLLCPLink, uint dwTimeoutMs);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_SetBaudrate (IntPtr hLLCPLink, byte ucDsiDri);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_SetGeneralInformation (IntPtr hLLCPLink, IntPtr lpGI, uint dwGILength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_SetNFCID3Information (IntPtr hLLCPLink, IntPtr lpNFCID3i);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_ServerOpen (IntPtr hLLCPLink);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_ServerReceive (IntPtr hLLCPLink, IntPtr lpData, ref uint dwDataLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_ServerClose (IntPtr hLLCPLink);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_ClientOpen (IntPtr hLLCPLink);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_ClientTransmit (IntPtr hLLCPLink, IntPtr lpData, uint dwDataLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_ClientClose (IntPtr hLLCPLink);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_LLCP_Destroy (IntPtr hLLCPLink);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_SNEP_Create(IntPtr hLLCPLink, ref IntPtr phSNEP);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_SNEP_Receive(IntPtr hSNEP, IntPtr lpData, ref uint dwDataLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_SNEP_Transmit(IntPtr hSNEP, IntPtr lpData, uint dwDataLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_SNEP_Destroy(IntPtr hSNEP);

        /// <summary>
        /// Two overloads share this entry point and differ in how ATQ is passed, as a ref ushort or
        /// as a raw pointer; ConnectToCard uses this ref ushort form.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_ForumTags_SupposeTypeISO14443A(IntPtr pReader, ref ushort ATQ, byte SAK, ref byte pucTagType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_ForumTags_BeginType4(IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_ForumTags_Format(IntPtr pReader, byte ucTagType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_ForumTags_Read(IntPtr pReader, byte ucTagType, IntPtr lpData, ref uint dwDataSize, ref byte ucPermissions);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_ForumTags_Write(IntPtr pReader, byte ucTagType, IntPtr lpData, uint dwDataSize);

        /// <summary>
        /// Raw-pointer form of the same entry point; the caller provides the ATQ bytes in unmanaged
        /// memory.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_NFC_ForumTags_SupposeTypeISO14443A(IntPtr pReader, IntPtr ATQ, byte SAK, ref byte pucTagType);

        /// <summary>
        /// Holder calls select which contact slot later APDU calls address; the Get ATR variants
        /// return its ATR at the same time.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_SetCurrentHolder(IntPtr pReader, byte ucNumHolder);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_SetCurrentHolderGetATR(IntPtr pReader, byte ucNumHolder, uint dwATRBufSize, IntPtr pATR, ref uint dwATRSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_SetCurrentHolderEx(IntPtr pReader, byte ucNumHolder, byte ucWT10, byte ucPPS1, byte ucDeactivate, uint dwATRBufSize, IntPtr pATR, ref uint dwATRSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_GetCurrentHolder(IntPtr pReader, ref byte pucNumHolder);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_GetHoldersInfo(IntPtr pReader, byte ucNumHolder, IntPtr pHoldersInfo);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_Reset(IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_ISO7816_APDU (IntPtr pReader, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        /// <summary>
        /// Turns a status word pair into text and takes no reader handle.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_GetStatusDescription (byte ucSW1, byte ucSW2, IntPtr pError);

        /// <summary>
        /// Every SAM call below takes a logical channel byte (ucLC) first and returns the SAM
        /// status words through SW1 and SW2, apart from SetCurrentHolder, the holder calls, APDU,
        /// Reset, KillAuth and this one.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_SetCurrentHolder (IntPtr pReader, byte ucNumSAM);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_SetCurrentHolderGetATR (IntPtr pReader, byte ucNumHolder, uint dwATRBufSize, IntPtr pATR, ref uint dwATRSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_SetCurrentHolderEx (IntPtr pReader, byte ucNumHolder, byte ucWT10, byte ucPPS1, byte ucDeactivate, uint dwATRBufSize, IntPtr pATR, ref uint dwATRSize);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_GetCurrentHolder (IntPtr pReader, ref byte ucNumSAM);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_APDU (IntPtr pReader, IntPtr pbSendBuffer, uint dwSendLength, IntPtr pbRecvBuffer, ref uint dwRecvLength);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_Lock (IntPtr pReader, byte ucLC, byte ucKeyKind, byte ucKeyNo, byte ucKeyVer, IntPtr pUnlockKey, byte ucUnlockKeyNo, byte ucUnlockKeyVer, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_Unlock (IntPtr pReader, byte ucLC, byte ucKeyKind, byte ucKeyNo, byte ucKeyVer, IntPtr pUnlockKey, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_GetVersion (IntPtr pReader, byte ucLC, IntPtr pVersion, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_AuthenticateHost (IntPtr pReader, byte ucLC, byte ucHostMode, byte ucKeyKind, byte ucKeyNo, byte ucKeyVer, IntPtr pKey, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_ActivateOfflineKey (IntPtr pReader, byte ucLC, byte ucKeyNo, byte ucKeyVer, byte ucDivLength, IntPtr pbDivInp, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_SwitchToAV2Mode (IntPtr pReader, byte ucLC, IntPtr pbNewPosAkey, byte ucNewPosAkeyVer, IntPtr pbNewPosBkey, byte ucNewPosBkeyVer, IntPtr pbNewPosCkey, byte ucNewPosCkeyVer, uint dwMaxChainBlocks, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_Reset (IntPtr pReader);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_KillAuth (IntPtr pReader, byte bType);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_Halt_A (IntPtr pReader, byte ucLC);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_GetKeyEntry (IntPtr pReader, byte ucLC, byte ucKeyKind, byte ucKeyNo, ref byte pucKeyAVersion, ref byte pucKeyBVersion, ref byte pucKeyCVersion, ref uint pdwDESFireAID, ref byte pucDESFireKeyNo, ref byte pucKeyNoCEK, ref byte pucKeyVCEK, ref byte pucRefNoKUC, ref ushort pSettings, ref byte pExtSettings, ref byte pucSW1, ref byte pucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_ChangeKeyEntry (IntPtr pReader, byte ucLC, byte ucKeyNo, byte ucKeyKind, IntPtr pbKeyA, IntPtr pbKeyB, IntPtr pbKeyC, uint dwDF_AID, byte ucDF_KeyNr, byte ucCEKNo, byte ucCEKV, byte ucKUC, ref ushort pSettings, byte ucKeyVerA, byte ucKeyVerB, byte ucKeyVerC, ref byte pExtSettings, uint fPlainKeyUpdate, uint fOfflineKeyChange, IntPtr pbSAM_UID, ref byte pNVProgrammingMask, ref byte pucSW1, ref byte pucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_DisableKeyEntry (IntPtr pReader, byte ucLC, byte ucKeyNo, byte ucKeyKind, IntPtr pbSAM_UID, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareAuthenticate (IntPtr pReader, byte ucLC, byte ucAuthType, IntPtr pbUID, byte ucKeyNo, byte ucKeyVer, byte ucKeyType, uint dwSector, ref byte pucSW1, ref byte pucSW2);

        /// <summary>
        /// Unlike its neighbours this import uses out rather than ref for the status words, so the
        /// caller need not initialise them.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareRead (IntPtr pReader, byte bLC, uint dwSector, uint dwBlock, IntPtr pbRecvBuffer, out byte pbSW1, out byte pbSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareWrite (IntPtr pReader, byte ucLC, uint dwSector, uint dwBlock, IntPtr pbSendBuffer, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareIncrement (IntPtr pReader, byte ucLC, uint dwSector, uint dwSourceBlock, uint dwValue, uint dwTargetBlock, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareDecrement (IntPtr pReader, byte ucLC, uint dwSector, uint dwSourceBlock, uint dwValue, uint dwTargetBlock, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareRestore (IntPtr pReader, byte ucLC, uint dwSector, uint dwSourceBlock, uint dwTargetBlock, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareChangeKey (IntPtr pReader, byte ucLC, IntPtr ParamMask, byte ucKeyNo, byte ucKeyVerA, byte ucKeyVerB, uint dwSector, IntPtr pbAccess, IntPtr pbUID, ref byte ucSW1, ref byte ucSW2);

        /// <summary>
        /// The complex Mifare call activates the card, authenticates and runs an operation in one
        /// step, and returns ATQ, SAK, UID and data together.
        /// </summary>
        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_Mifare_Complex (IntPtr pReader, byte ucSAMLC, byte ucSAMHolder, byte ucSAMKeyNo, byte ucSAMKeyVer, byte ucSAMResetType, byte ucRfOffTime, byte ucRfOnPauseTime, byte ucMifareKeyType, byte ucMifareOperation, byte ucMifareSector, byte ucMifareBlock, byte ucMifareBlocksCount, ref ushort ucATQ, ref byte ucSAK, IntPtr pucUID, ref byte ucUIDLength, IntPtr pucWriteData, IntPtr pucReadData, IntPtr pucLastTask, ref byte pucResBlkCnt, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareUltralightC_WriteKey (IntPtr pReader, byte ucLC, IntPtr pbUID, byte ucKeyNo, byte ucKeyVer, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifareUltralightC_Authenticate (IntPtr pReader, byte ucLC, IntPtr pbUID, byte ucKeyNo, byte ucKeyVer, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_WritePerso (IntPtr pReader, byte ucLC, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucKeyNumber, byte ucKeyVersion, byte ucLenDiv, IntPtr pbDiv, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_CommitPerso (IntPtr pReader, byte ucLC, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_Authenticate (IntPtr pReader, byte ucLC, byte ucAuthType, byte ucSecLevel, byte ucKeyType, byte ucSectorNumber, byte ucKeyNumber, byte ucKeyVersion, byte ucLenCap, IntPtr pbPcdCap, byte ucLenDiv, IntPtr pbDiv, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_MultiBlockRead (IntPtr pReader, byte ucLC, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_MultiBlockWrite (IntPtr pReader, byte ucLC, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_ReadData (IntPtr pReader, byte ucLC, byte ucReadMode, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_WriteData (IntPtr pReader, byte ucLC, byte ucWriteMode, byte ucValueType, byte ucSectorNumber, byte ucBlockNumber, byte ucBlocksCount, IntPtr pbData, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_ChangeKey (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucKeyType, byte ucSectorNumber, byte ucKeyNumber, byte ucKeyVersion, byte ucLenDiv, IntPtr pbDiv, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_Increment (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, uint dwValue, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_Decrement (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, uint dwValue, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_Transfer (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_IncrementTransfer (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, uint dwValue, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_DecrementTransfer (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, byte ucDestinationSectorNumber, byte ucDestinationBlockNumber, uint dwValue, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_Restore (IntPtr pReader, byte ucLC, byte ucEncryptionMode, byte ucSourceSectorNumber, byte ucSourceBlockNumber, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_ProximityCheck (IntPtr pReader, byte ucLC, byte ucKeyNumber, byte ucKeyVersion, byte ucLenDiv, IntPtr pbDiv, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_VirtualCardSupport (IntPtr pReader, byte ucLC, byte ucIIDCount, IntPtr IIDs, byte ucLenCap, IntPtr pbPcdCap, byte ucDuosCount, IntPtr Duos, IntPtr pbRndQ, IntPtr pucInfo, IntPtr pbPiccCap, IntPtr pbUID, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_VirtualCardSelect (IntPtr pReader, byte ucLC, byte ucKeyNumber, byte ucKeyVersion, IntPtr pbRndQ, byte ucLenDiv, IntPtr pbDiv, ref byte ucSW1, ref byte ucSW2);

        [DllImport(ClscrflDll)]
        public static extern uint CLSCRF_SAM_MifarePlus_VirtualCardDeselect (IntPtr pReader, byte ucLC, ref byte ucSW1, ref byte ucSW2);

        #endregion Dll Import

        /// <summary>
        /// Two uppercase hex digits per byte, no separators: {0x0A, 0xFF} gives "0AFF". An empty
        /// array gives an empty string, and a null array throws when its Length is read.
        /// </summary>
        public static string ByteArrayToHexString(byte[] byteArray)
        {
            StringBuilder hex = new StringBuilder(byteArray.Length * 2);
            foreach (byte b in byteArray)
                hex.AppendFormat("{0:X2}", b);
            return hex.ToString();
        }
        /// <summary>
        /// Reverse of ByteArrayToHexString, two characters per byte: "0AFF" gives {0x0A, 0xFF}.
        /// </summary>
        public static byte[] HexStringToByteArray(string hexString)
        {
            // An odd length is rejected up front, so the Substring(index * 2, 2) calls below can
            // never run past the end.
            if (hexString.Length % 2 != 0)
                throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                                 "The binary key cannot have an odd number of digits: {0}", hexString));

            byte[] HexAsBytes = new byte[hexString.Length / 2];
            for (int index = 0; index < HexAsBytes.Length; index++)
            {
                string byteValue = hexString.Substring(index * 2, 2);
                // Each pair is parsed on its own; a pair that is not hex makes byte.Parse throw a
                // FormatException.
                HexAsBytes[index] = byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            }

            return HexAsBytes;
        }

        /// <summary>
        /// Always throws and never returns normally. A status of InternalError with internal byte 5
        /// produces "Reader internal error 0x05"; any other status is shown as eight hex digits.
        /// </summary>
        private static void ThrowException(IntPtr handle, uint result)
        {
            if (result == InternalError)
            {
                // If the error byte itself cannot be read, LastInternalError yields 0 and the
                // message shows 0x00.
                throw new System.Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                         "Reader internal error 0x{0:X2}", LastInternalError(handle)));
            }
            else
            {
                throw new System.Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                         "Reader error 0x{0:X8}", result));
            }            
        }
        #region Functions
        /// <summary>
        /// Act as Create
        /// </summary>
        /// <param name="handle">out. The Reader handle</param>
        internal static void Create (ref IntPtr handle)
        {
             // Throws on failure rather than returning the status; OpenCom, by contrast, hands its
             // status back.
             uint uiResult = CLSCRF_Create(ref handle);
            if( uiResult != 0)
            {
                ThrowException(handle, uiResult);
            }
        }       
        /// <summary>
        /// Act as OpenUSB
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        internal static void OpenUSB(IntPtr handle)
        {
            // Passes device index 0 and dwLogFile 0, and throws through ThrowException on any
            // nonzero status.
            uint uiResult = CLSCRF_OpenUSB(handle, 0, 0);
            if (uiResult != 0)
            {
                ThrowException(handle, uiResult);
            }
        }
        
        /// <summary>
        /// Turns a port name into its number: "COM3" gives 3 and "com12" gives 12, because of the
        /// ToUpper.
        /// </summary>
        internal static byte ConvertCOM(string port)
        {
            byte iCOM = 0;
            if (port.ToUpper().StartsWith("COM"))
            {
                try
                {
                    // A non-numeric or out-of-range suffix such as "COMx" or "COM300" makes
                    // byte.Parse throw; the catch swallows it and leaves iCOM at 0. A name without
                    // the COM prefix also gives 0.
                    iCOM = byte.Parse(port.Substring(3));
                }
                catch (Exception)
                {
                    
                }
            }
            return iCOM;
        }
        /// <summary>
        /// Act as OpenCom
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        /// <param name="port">in. The name of the COM port</param>
        internal static uint OpenCom(IntPtr handle, string port)
        {
            // Returns the raw status and does not throw, unlike Create and OpenUSB, so the caller
            // must check it.
            byte iCOM = ConvertCOM(port);
            //Open the port at iCom with Baudrate 9600 bps
            uint Result = CLSCRF_OpenRS(handle, iCOM, 9600, 0);
            return Result;
        }
        
        /// <summary>
        /// Get the Internal Error of reader
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        /// <returns>Internal error code, 0 if it could not be read</returns>
        public static byte LastInternalError(IntPtr handle)
        {
            byte internalError=0;
            // Reads the reader's last internal error byte through the same handle.
            uint uiResult = CLSCRF_GetLastInternalError(handle, ref internalError);
            if (uiResult != 0)
            {
                // Whatever the library may have written is discarded, so a failed read always
                // yields 0.
                internalError = 0;
            }
            return internalError;
        }
       
        /// <summary>
        /// Act as Blink
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint Blink(IntPtr handle)
        {
            // Blinks yellow three times and leaves the indicator Off; returns the status without
            // throwing.
            uint uiResult = CLSCRF_Led(handle, (byte)IndicatorState.Yellow, 3, (byte)IndicatorState.Off);
            return uiResult;
        }
       
       
        /// <summary>
        /// Act as Sound
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint Sound(IntPtr handle)
        {
            // Beep count 3 is fixed; the status is returned unchecked.
            byte nSoundCount = 3;
            uint uiResult = CLSCRF_Sound(handle, nSoundCount);
            return uiResult;
        }

        /// <summary>
        /// Act as the device'rf function is on
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        internal static uint ReaderOn(IntPtr handle)
        {
            // One retry: a nonzero status on the first attempt triggers a 200 ms pause and a
            // second call, and the status of that second call is returned whatever it is.
            uint uiResult = CLSCRF_Mfrc_On(handle);
            if (uiResult != 0)
            {
                Thread.Sleep(200);
                uiResult = CLSCRF_Mfrc_On(handle);
            }
            return uiResult;
        }

        /// <summary>
        /// Act as the device'rf function is off
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        internal static uint ReaderOff(IntPtr handle)
        {
            // No retry here, unlike ReaderOn.
            uint uiResult = CLSCRF_Mfrc_Off(handle);
            return uiResult;
        }

        /// <summary>
        /// Act as RF_ON in device, and then the device'RF is always on.
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        internal static uint ReaderRfOn (IntPtr handle)
        {
            // Same native call as ReaderRfOff; only usDelay differs, 10 here against 0 there.
            uint uiResult = CLSCRF_Mfrc_Rf_Off_On (handle, 10);
            return uiResult;
        }

        /// <summary>
        /// Act as RF_Off in device, and then the device'RF is always off
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        internal static uint ReaderRfOff (IntPtr handle)
        {
            uint uiResult = CLSCRF_Mfrc_Rf_Off_On (handle, 0);
            return uiResult;
        }

        /// <summary>
        /// Get the version information
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static string GetVersion (IntPtr handle)
        {
            // The library fills 6 bytes, so both the unmanaged buffer and the managed copy are
            // exactly that size.
            IntPtr pGetVersionResponse = Marshal.AllocHGlobal (6);
            byte[] bGetVersionResponse = new byte[6];
            StringBuilder sbVersion = new StringBuilder();

            uint uiResult = CLSCRF_Get_Mfrc_Version (handle, pGetVersionResponse);
            // The copy happens before the status is checked; on failure the copied bytes are
            // simply dropped and an empty string is returned.
            Marshal.Copy (pGetVersionResponse, bGetVersionResponse, 0, 6);

            if (uiResult != 0)
            {
                Marshal.FreeHGlobal(pGetVersionResponse);
                return "";
            }
            // Each byte is written as a space followed by two hex digits, so six bytes 01 to 06
            // give " 01 02 03 04 05 06", 18 characters with a leading space.
            for(int i=0;i<bGetVersionResponse.Length;i++)
            {
                sbVersion.AppendFormat (" {0:X2}", bGetVersionResponse[i]);
            }

            Marshal.FreeHGlobal(pGetVersionResponse);
            return sbVersion.ToString ();
        }


        /// <summary>
        /// Act as get the State of device
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static string GetState(IntPtr handle)
        {
            uint pdwState = 0;
            // Both branches return eight hex digits, either the state or the error status, so the
            // string alone does not say which of the two it is.
            uint uiResult = CLSCRF_GetState(handle, ref pdwState);
            if (uiResult != 0)
            {
                return uiResult.ToString("X8");
            }
            return pdwState.ToString("X8");
        }

        /// <summary>
        /// Get the State of device
        /// </summary>
        public static byte[] GetStateBytes(IntPtr handle)
        {
            uint pdwState = 0;
            uint uiResult = CLSCRF_GetState(handle, ref pdwState);
            // BitConverter gives the four bytes of the state in the machine's byte order; on
            // failure null is returned in their place.
            byte[] arrData = BitConverter.GetBytes(pdwState);
            if( uiResult != 0)
            {
                return null;
            }

            return arrData;
        }
        /// <summary>
        /// Act as Mfrc_Set_Rf_Mode with RF in 14443 A.
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint SetRFMode14443A(IntPtr handle)
        {
            // Returns the status of the mode switch unchecked.
            uint uiResult = CLSCRF_Mfrc_Set_Rf_Mode(handle, 0x00);
            return uiResult;
        }

        /// <summary>
        /// Act as Mfrc_Set_Rf_Mode with RF in 15693.
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint SetRFMode15693(IntPtr handle)
        {
            uint uiResult = CLSCRF_Mfrc_Set_Rf_Mode(handle, 0x40);
            return uiResult;
        }

        /// <summary>
        /// Activate A standardcard inside RF field of device and return its UID
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static byte[] ConnectToCard14443A(IntPtr handle)
        {
            // ATQ and SAK are filled by the library and then dropped; only the UID is returned.
            ushort ATQ = 0;
            byte SAK = 0;
            IntPtr pUID = Marshal.AllocHGlobal( 10 );
            // UID length goes in as 7 and comes back as the length the library reports; that
            // reported length decides how many bytes are copied out of the 10-byte buffer.
            uint ulUIDLength = 7;

            uint uiResult = CLSCRF_Activate_Idle_A(handle, ref ATQ, ref SAK, pUID, ref ulUIDLength);

            byte[] UID; //Here must be "byte"
            if (uiResult == 0)
            {
                // On success the array has exactly the reported length; on failure null is
                // returned and nothing is copied.
                UID = new byte[ulUIDLength];
                Marshal.Copy(pUID, UID, 0, (int)ulUIDLength);
            }
            else
            {
                UID = null;
            }

            Marshal.FreeHGlobal(pUID);
            return UID;
        }

        /// <summary>
        /// Halt a card
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint HaltCard14443A(IntPtr handle)
        {
            // Returns the halt status unchecked.
            uint Result = CLSCRF_Halt_A(handle);
            return Result;
        }

        /// <summary>
        /// Wakeup a specified card from HALT mode
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint WakeupCard14443A(IntPtr handle, byte[] uid)
        {
            // ATQ and SAK returned by the wakeup are not passed back to the caller.
            ushort atq = 0;
            byte sak = 0;
            // The UID is copied into a 10-byte buffer, so the array passed in has to fit in 10
            // bytes; its own length is sent as the UID length.
            IntPtr pUID = Marshal.AllocHGlobal(10);
            uint ulUIDLength = (uint)uid.Length;

            Marshal.Copy(uid, 0, pUID, uid.Length);

            uint uiResult = CLSCRF_Activate_Wakeup_A(handle, pUID, ulUIDLength, ref atq, ref sak);

            Marshal.FreeHGlobal(pUID);
            return uiResult;
        }
       
        /// <summary>
        /// Activate A standardcard inside RF field of device and return its UID
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static byte[] ConnectToCard(IntPtr handle)
        {
            // Same activation as ConnectToCard14443A, followed by two extra steps that update the
            // static fields _fISO18092 and _ucTagType.
            ushort ATQ = 0;
            byte SAK = 0;
            IntPtr pUID = Marshal.AllocHGlobal( 10 );
            uint ulUIDLength = 7;

            uint uiResult = CLSCRF_Activate_Idle_A(handle, ref ATQ, ref SAK, pUID, ref ulUIDLength);

            byte[] UID; //Here must be "byte"
            if (uiResult == 0)
            {
                UID = new byte[ulUIDLength];
                Marshal.Copy(pUID, UID, 0, (int)ulUIDLength);

                // Sets _fISO18092 only when bit 0x40 of SAK is set and bit 0x04 is clear: SAK 0x40
                // or 0x60 gives true, SAK 0x44 gives false.
                _fISO18092 = ((SAK & 0x44) == 0x40);

                // Its status is not checked; _ucTagType is read on the next line regardless, and
                // it keeps its value across calls because it is static.
                CLSCRF_NFC_ForumTags_SupposeTypeISO14443A(handle, ref ATQ, SAK, ref _ucTagType);
                // Type 4 tags get an extra BeginType4 step. If that fails the method returns null
                // even though the card was already activated and its UID read.
                if (_ucTagType == 4)
                {
                    uiResult = CLSCRF_NFC_ForumTags_BeginType4(handle);
                    if (uiResult != 0)
                    {
                        Marshal.FreeHGlobal(pUID);
                        return null;
                    }
                }
            }
            else
            {
                UID = null;
            }

            Marshal.FreeHGlobal(pUID);
            return UID;
        }

        /// <summary>
        /// Request answer to select
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        public static uint RequestAnswerToSelect(IntPtr handle)
        {
            // The ATS the card returns lands in a 37-byte buffer that is freed unread; only the
            // status reaches the caller.
            byte ucCID = 0;
            IntPtr pbATS = Marshal.AllocHGlobal(37);
            uint uiResult = CLSCRF_ISO14443A_4_RATS(handle, ucCID, pbATS);
            Marshal.FreeHGlobal(pbATS);
            return uiResult;
        }

        /// <summary>
        /// Act as write key to the flash by MifarePlusCS
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        /// <param name="address">in. The address of key which want write</param>
        /// <param name="data">in. [16BYTE] The key code which want write</param>
        internal static uint WriteFlashValue(IntPtr handle, byte address, byte[] data)
        {
            // Define a unmanaged data point used to call the native DLL
            IntPtr pbValue = Marshal.AllocHGlobal(16);
            // Exactly 16 bytes are copied, so data shorter than 16 makes Marshal.Copy throw, and
            // bytes beyond 16 are ignored. The byte address widens to uint, so only addresses 0 to
            // 255 can be written.
            Marshal.Copy(data, 0, pbValue, 16);
            uint uiResult = CLSCRF_WriteFlashValue(handle, address, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }

        /// <summary>
        /// Mifare Standard Operation - Load Host Code Key
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        /// <param name="sector">in. The Storage Memory</param>
        /// <param name="keyType">in. The key type</param>
        /// <param name="key">in. The key code which want write</param>
        internal static uint MifareStandardLoadKey (IntPtr handle, byte sector, byte keyType, byte[] key)
        {         
            //Define a unmanaged data point used to call the native DLL
            IntPtr pbValue = Marshal.AllocHGlobal(6);
            // The key is 6 bytes; shorter arrays make Marshal.Copy throw.
            Marshal.Copy(key, 0, pbValue, 6);
            // The sector parameter is passed as the E2 record number, so sector and record number
            // are the same value here.
            uint uiResult = CLSCRF_MifareStandard_WriteKeyToE2 (handle, keyType, sector, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }
       

        internal static uint MifareStandardLoadKeyAddress (IntPtr handle, int address, byte keyType, byte[] key)
        {
            // Address 9 maps to sector 2, so the key is stored in record 2.
            byte sector = AddressToSector(address);
            return MifareStandardLoadKey(handle, sector, keyType, key);
        }

        /// <summary>
        /// Mifare Standard Operation - Authenticate with Host Code Key
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        /// <param name="keyType">in. The key type</param>
        /// <param name="UID">in. The UID</param>
        /// <param name="sector">in. The Storage Memory </param>
        public static uint MifareStandardAuth (IntPtr handle, byte keyType, byte[] UID, byte sector)
        {
            // Only the last 4 bytes of the UID are sent: for a 7-byte UID these are bytes 3 to 6,
            // and for a 4-byte UID the whole array. A UID shorter than 4 bytes makes Marshal.Copy
            // throw.
            IntPtr pbUID = Marshal.AllocHGlobal(UID.Length);

            Marshal.Copy(UID, (UID.Length - 4), pbUID, 4);

            // Authenticates with a key already stored in the reader through AuthE2, which takes no
            // record number.
            uint uiResult = CLSCRF_MifareStandard_AuthE2(handle, keyType, pbUID, sector);
            Marshal.FreeHGlobal(pbUID);
            return uiResult;
        }

        /// <summary>
        /// Mifare Standard Operation - Authenticate with Host Code Key
        /// </summary>
        /// <param name="handle">in. The Reader handle</param>
        /// <param name="keyType">in. The key type</param>
        /// <param name="UID">in. The UID</param>
        /// <param name="address">in. The Storage Memory</param>
        /// <remarks>
        /// int address,byte keyType, byte[] UID
        /// </remarks>
        internal static uint MifareStandardAuthAddress (IntPtr handle, byte keyType, byte[] UID, int address)
        {
            // An address above 0xFF maps to sector 0xFF, which is passed on unchanged.
            byte sector = AddressToSector(address);

            return MifareStandardAuth(handle, keyType, UID, sector);
        }

        public static byte[] MifareStandardRead(IntPtr handle, byte sector, byte block)
        {
            // One block is 16 bytes; on success the array holds that block, on failure null is
            // returned.
            IntPtr recvBuffer = Marshal.AllocHGlobal(16);

            byte[] recvData = new byte[16];
            uint uiResult = CLSCRF_MifareStandard_Read(handle, sector, block, recvBuffer);

            if (uiResult == 0)
            {
                Marshal.Copy(recvBuffer, recvData, 0, 16);
                Marshal.FreeHGlobal(recvBuffer);
            }
            else
            {
                Marshal.FreeHGlobal(recvBuffer);
                recvData = null;
            }
            return recvData;
        }

        public static byte[] MifareStandardReadAddress(IntPtr handle, int address)
        {
            // Address 0x85 (133) gives sector 32 and block 5; address 10 gives sector 2 and block
            // 2.
            byte block = AddressToBlock(address);
            byte sector = AddressToSector(address);
            return MifareStandardRead(handle, sector, block);
        }

        internal static uint MifareStandardWrite (IntPtr handle, byte sector, byte block, byte[] data)
        {
            IntPtr pbValue = Marshal.AllocHGlobal(16);
            // Exactly 16 bytes are copied from data, so shorter data makes Marshal.Copy throw.
            Marshal.Copy(data, 0, pbValue, 16);
            uint uiResult = CLSCRF_MifareStandard_Write(handle, sector, block, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }

        internal static uint MifareStandardWriteAddress (IntPtr handle, int address, byte[] data)
        {
            // Uses the same address mapping as MifareStandardReadAddress.
            byte block = AddressToBlock(address);
            byte sector = AddressToSector(address);
            return MifareStandardWrite(handle, sector, block, data);
        }

        public static byte[] MifareUltralightRead (IntPtr handle, byte page)
        {
            // Sixteen bytes are read back from the page number given; a nonzero status gives null.
            IntPtr recvBuffer = Marshal.AllocHGlobal(16);

            byte[] recvData = new byte[16];
            uint uiResult = CLSCRF_MifareUltralight_Read (handle, page, recvBuffer);

            if (uiResult == 0)
            {
                Marshal.Copy(recvBuffer, recvData, 0, 16);
                Marshal.FreeHGlobal(recvBuffer);
            }
            else
            {
                Marshal.FreeHGlobal(recvBuffer);
                recvData = null;
            }
            return recvData;
        }

        internal static uint MifareUltralightWrite (IntPtr handle, byte page, byte[] data)
        {
            // Sixteen bytes are copied from data even for a page write, so data must hold at least
            // 16 bytes.
            IntPtr pbValue = Marshal.AllocHGlobal(16);
            Marshal.Copy(data, 0, pbValue, 16);
            uint uiResult = CLSCRF_MifareUltralight_Write(handle, page, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }

        /// <summary>
        /// Reads origin value from a specified counter of an Ultralight EV1 chip
        /// </summary>
        public static uint MifareUltralightEV1ReadCounter (IntPtr handle, int counter, ref uint value)
        {
            // The int counter is cast to byte, so 256 becomes 0; callers must keep it within 0 to
            // 255.
            uint uiResult = CLSCRF_MifareUltralightEV1_ReadCounter(handle, (byte)counter, ref value);
            return uiResult;
        }

        /// <summary>
        /// Increments a specified counter of an UltraLight EV1 chip
        /// </summary>
        public static uint MifareUltralightEV1IncrementCounter (IntPtr handle, int counter, uint value)
        {
            // Same byte cast of the counter number as in MifareUltralightEV1ReadCounter.
            uint uiResult = CLSCRF_MifareUltralightEV1_IncrementCounter(handle, (byte)counter, value);
            return uiResult;
        }
 
        /// <summary>
        /// Gets the hardware and software version of UltraLight EV1
        /// </summary>
        public static byte[] MifareUltralightEV1GetVersion (IntPtr handle)
        {
            // Version data is 8 bytes; null is returned on a nonzero status.
            IntPtr recvBuffer = Marshal.AllocHGlobal(8);

            byte[] recvData = new byte[8];
            uint uiResult = CLSCRF_MifareUltralightEV1_GetVersion (handle, recvBuffer);

            if (uiResult == 0)
            {
                Marshal.Copy(recvBuffer, recvData, 0, 8);
                Marshal.FreeHGlobal(recvBuffer);
            }
            else
            {
                Marshal.FreeHGlobal(recvBuffer);
                recvData = null;
            }
            return recvData;
        }

        /// <summary>
        /// Starts password authentication process on an UltraLigth EV1 chip
        /// </summary>
        public static uint MifareUltralightEV1Authenticate (IntPtr handle, uint password, ref ushort ack)
        {
            // The password is passed by ref from this method's own copy, so the caller's value
            // stays as it was; the acknowledge comes back through ack.
            uint uiResult = CLSCRF_MifareUltralightEV1_AuthenticatePassword (handle, ref password, ref ack);
            return uiResult;
        }
       
        /// <summary>
        /// Writes persoperating of mifareplus
        /// </summary>
        internal static uint MifarePlusWritePerso (IntPtr handle, byte valueType, byte sectorNumber, byte blockNumber, byte[] data)
        {
            // Same 16-byte rule as the other write helpers.
            IntPtr pbValue = Marshal.AllocHGlobal(16);
            Marshal.Copy(data, 0, pbValue, 16);
            uint uiResult = CLSCRF_MifarePlus_WritePersoExplicit(handle, valueType, sectorNumber, blockNumber, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }

        /// <summary>
        /// Operating has the same reference'type with the figure of an internal address
        /// </summary>
        internal static uint MifarePlusWritePersoByAddress (IntPtr handle, uint address, byte[] data)
        {
            // All three values start at 0; they are sent as they are for any address that matches
            // none of the cases below.
            byte valueType = 0;
            byte sectorNumber = 0;
            byte blockNumber = 0;

            // Addresses 0x00 to 0xFF are plain data blocks: value type stays 0 and sector and
            // block come from the shared address mapping, so 0x85 writes sector 32, block 5.
            if (address <= 0xFF)
            {
                sectorNumber = Clscrfl_SAM.AddressToSector((int)address);
                blockNumber = Clscrfl_SAM.AddressToBlock((int)address);
            }
            else
            {
                // Addresses above 0xFF are matched one by one to a fixed value type with sector
                // and block 0; an address that matches no case is still written, with value type
                // 0, sector 0 and block 0.
                if (address == 0x0B000) valueType = 0xB0;
                if (address == 0x0B001) valueType = 0xB1;
                if (address == 0x0B002) valueType = 0xB2;
                if (address == 0x0B003) valueType = 0xB3;
                // The 0x4000 to 0x404F range holds two entries per sector: an even low byte gives
                // 0x4A and an odd one gives 0x4B, and the sector is half the low byte. 0x4005
                // gives 0x4B for sector 2, and 0x404F gives 0x4B for sector 39.
                if (0x4000 <= address && address <= 0x404F)
                {
                    valueType = ((address & 0xFF) % 2 == 0) ? (byte)0x4A : (byte)0x4B;
                    sectorNumber = (byte)Math.Floor((float)(address & 0xFF) / 2);
                }
                if (address == 0x8000) valueType = 0x80;
                if (address == 0x9000) valueType = 0x90;
                if (address == 0x9001) valueType = 0x91;
                if (address == 0x9002) valueType = 0x92;
                if (address == 0x9003) valueType = 0x93;
                if (address == 0x9004) valueType = 0x94;
                if (address == 0xA000) valueType = 0xA0;
                if (address == 0xA001) valueType = 0xA1;
                if (address == 0xA080) valueType = 0xA2;
                if (address == 0xA081) valueType = 0xA3;
            }

            IntPtr pbValue = Marshal.AllocHGlobal(16);
            Marshal.Copy(data, 0, pbValue, 16);
            uint uiResult = CLSCRF_MifarePlus_WritePersoExplicit(handle, valueType, sectorNumber, blockNumber, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }

        /// <summary>
        /// Confirms the effectiveness of persoing command
        /// </summary>
        public static uint MifarePlusCommitPerso(IntPtr handle)
        {
            // Returns the commit status unchecked.
            uint uiResult = CLSCRF_MifarePlus_CommitPerso(handle);
            return uiResult;            
        }
        /// <summary>
        /// Resets the toggle so that the next TransceiveTCL frame starts with header byte 0x0A.
        /// </summary>
        public static void InitTCL()
        {
            _fBNBit = false;
        }

        /// <summary>
        /// Performs a Mifare Plus authentication
        /// </summary>
        public static uint MifarePlus_Authenticate (IntPtr handle, byte keyType, byte sectorNumber, UInt16 keyFlashAddress)
        {
            // All six PCD capability bytes are zero; the field comments show how the bits are
            // packed within each byte.
            byte[] PCDCap = {0x00, //LEN
                                0x00, //SL(3) + D1(1) + D0(1)
                                0x00, //AC0(4) + AC1(4)
                                0x00, //AC2(4) + AC3(4)
                                0x00, //AC4(4) + AC5(4)
                                0x00};//AC6(4) + -

            IntPtr pbPCDCap = Marshal.AllocHGlobal(PCDCap.Length);
            Marshal.Copy(PCDCap, 0, pbPCDCap, PCDCap.Length);
            
            // Authentication type 0x01 and capability length 0x06 are fixed; the ushort flash
            // address widens to the uint the import takes.
            uint uiResult = CLSCRF_MifarePlus_Authenticate(handle, 0x01, keyType, sectorNumber, keyFlashAddress, 0x06, pbPCDCap);

            Marshal.FreeHGlobal(pbPCDCap);
            
            return uiResult;
        }

        /// <summary>
        /// Performs a Mifare Plus authentication
        /// </summary>
        public static uint MifarePlus_AuthenticateA (IntPtr handle, byte sectorNumber, UInt16 keyFlashAddress)
        {
            // Same as MifarePlus_Authenticate with key type fixed at 0x4A.
            return MifarePlus_Authenticate (handle, 0x4A, sectorNumber, keyFlashAddress);
        }

        /// <summary>
        /// Performs a Mifare Plus read data
        /// </summary>
        public static byte[] MifarePlusReadData (IntPtr handle, byte encMode, byte valType, byte sector, byte block, byte blkCount)
        {
            // The buffer holds 16 bytes per block, computed in int, so 255 blocks need 4080 bytes.
            // A count of 0 gives an empty array on success.
            IntPtr recvBuffer = Marshal.AllocHGlobal(16 * blkCount);
            byte[] recvData = new byte[16 * blkCount];
            uint uiResult = CLSCRF_MifarePlus_ReadData(handle, encMode, valType, sector, block, blkCount, recvBuffer);
            if (uiResult == 0)
            {
                Marshal.Copy(recvBuffer, recvData, 0, 16 * blkCount);
                Marshal.FreeHGlobal(recvBuffer);
            }
            else
            {
                Marshal.FreeHGlobal(recvBuffer);
                recvData = null;
            }
            return recvData;
        }

        /// <summary>
        /// Performs a Mifare Plus write data
        /// </summary>
        internal static uint MifarePlusWriteData (IntPtr handle, byte encMode, byte valType, byte sector, byte block, byte blkCount, byte[] data)
        {
            // data must hold at least 16 * blkCount bytes or Marshal.Copy throws.
            IntPtr pbValue = Marshal.AllocHGlobal(16 * blkCount);
            Marshal.Copy(data, 0, pbValue, 16 * blkCount);
            uint uiResult = CLSCRF_MifarePlus_WriteData(handle, encMode, valType, sector, block, blkCount, pbValue);
            Marshal.FreeHGlobal(pbValue);
            return uiResult;
        }

        /// <summary>
        /// Performs a Mifare Plus authentication
        /// </summary>
        public static uint MifarePlusEV1_AuthenticateA (IntPtr handle, byte sectorNumber, UInt16 keyFlashAddress)
        {
            // Six zero capability bytes, the same as in MifarePlus_Authenticate.
            byte[] PCDCap = { 0x00, // LEN
                              0x00, // SL(3) + D1(1) + D0(1)
                              0x00, // AC0(4) + AC1(4)
                              0x00, // AC2(4) + AC3(4)
                              0x00, // AC4(4) + AC5(4)
                              0x00 }; // AC6(4) + -

            IntPtr pbPCDCap = Marshal.AllocHGlobal (PCDCap.Length);
            Marshal.Copy (PCDCap, 0, pbPCDCap, PCDCap.Length);

            // Both output buffers are 6 bytes, the size the EV1 call fills.
            IntPtr pbRCOut = Marshal.AllocHGlobal (6);

            IntPtr pbTCOut = Marshal.AllocHGlobal (6);

            // In signature order: ucSL 0x03, ucT_CL 0x01, ucAuthType 0x01, ucKeyType 0x4A. No
            // diversification input is given (length 0, IntPtr.Zero). The 6-byte PCD capabilities
            // come from pbPCDCap. pbRCOut and pbTCOut receive 6 bytes each, and are freed unread.
            uint uiResult = CLSCRF_MifarePlusEV1_Authenticate (handle, 0x03, 0x01, 0x01, 0x4A, sectorNumber, keyFlashAddress, 0, IntPtr.Zero, 0x06, pbPCDCap, pbRCOut, pbTCOut);

            Marshal.FreeHGlobal(pbPCDCap);
            Marshal.FreeHGlobal(pbRCOut);
            Marshal.FreeHGlobal(pbTCOut);

            return uiResult;
        }
        /// <summary>
        /// Transceive TCL
        /// </summary>
        public static uint TransceiveTCL (IntPtr handle, byte[] dataSend, ref byte[] dataRecv)
        {
            // The frame is two header bytes followed by the payload, so a 5-byte payload becomes a
            // 7-byte frame.
            IntPtr pbSendBuffer = Marshal.AllocHGlobal(dataSend.Length + 2);

            // The payload goes in first at offset 2; the header bytes are written after it.
            Marshal.Copy(dataSend, 0, new IntPtr(pbSendBuffer.ToInt64() + 2), dataSend.Length);
            // The first header byte alternates between 0x0A and 0x0B on each call, driven by
            // _fBNBit.
            if (_fBNBit)
                Marshal.WriteByte(pbSendBuffer, 0x0B);
            else
                Marshal.WriteByte(pbSendBuffer, 0x0A);

            // The second header byte is always 0x00.
            Marshal.WriteByte(new IntPtr(pbSendBuffer.ToInt64() + 1), 0x00);
            // The receive length goes in as the buffer size, 1024, and comes back as the number of
            // bytes received.
            uint uiRecvLength = 1024;
            IntPtr pbRecvBuffer = Marshal.AllocHGlobal((int)uiRecvLength);

            uint uiResult = CLSCRF_DirectIO_Card(handle, pbSendBuffer, (uint)(dataSend.Length + 2), 1000, pbRecvBuffer, ref uiRecvLength);

            Marshal.FreeHGlobal(pbSendBuffer);

            // The toggle flips after every call, whether it succeeded or not, so the next frame
            // uses the other header byte.
            _fBNBit = !_fBNBit;

            if (uiResult == 0)
            {
                // The two header bytes of the reply are stripped: 6 received bytes give 4 payload
                // bytes. With 2 or fewer received, dataRecv is left unchanged.
                if (uiRecvLength > 2)
                {
                    dataRecv = new byte[uiRecvLength - 2];
                    Marshal.Copy(new IntPtr(pbRecvBuffer.ToInt64() + 2), dataRecv, 0, (int)uiRecvLength - 2);
                }

                Marshal.FreeHGlobal(pbRecvBuffer);
            }
            else
            {
                Marshal.FreeHGlobal(pbRecvBuffer);
            }
             
            return uiResult;
        }

        /// <summary>
        /// Find All Tags in 15693
        /// </summary>
        public static byte[] FindAllTags15693(IntPtr handle)
        {
            // Up to 1024 bytes; the library reports the actual length, and the raw bytes are
            // returned as they are, or null on a nonzero status.
            IntPtr dataRecv = Marshal.AllocHGlobal(1024);
            uint dwRecvLength = 1024;
            uint result = Clscrfl_SAM.CLSCRF_FindAllTags_15693(handle, 0x00, 0x00, dataRecv, ref dwRecvLength);
            byte[] recvData;
            if (result == 0)
            {
                recvData = new byte[dwRecvLength];
                Marshal.Copy(dataRecv, recvData, 0, (int)dwRecvLength);
                
            }
            else
            {
                recvData = null;
            }

            Marshal.FreeHGlobal(dataRecv);

            return recvData;
        }

        /// <summary>
        /// Read Multiple Blocks ISO15693
        /// </summary>
        public static byte[] ReadMultipleBlocksISO15693(IntPtr handle, byte[] UID, byte ucFirstBlockNumber, byte ucNumberOfBlocks)
        {
            // Both buffers are 1024 bytes, which covers the largest request of 255 blocks at 4
            // bytes, 1020 bytes.
            IntPtr bSecurityData = Marshal.AllocHGlobal(1024);
            IntPtr bdata = Marshal.AllocHGlobal(1024);
            // The UID goes into a 10-byte buffer, so it has to fit in 10 bytes.
            IntPtr bUid = Marshal.AllocHGlobal(10);

            byte ucOutFlags = 0;
            byte ucErrorCode = 0;
            Marshal.Copy(UID, 0, bUid, UID.Length);
            // Flags 0x62 and command 0x23 are fixed; the block security status buffer is filled
            // and then freed unread.
            uint uiResult = Clscrfl_SAM.CLSCRF_ReadMultipleBlocks_15693(handle, 0x62, 0x23, bUid, ucFirstBlockNumber, ref ucNumberOfBlocks, ref ucOutFlags, bSecurityData, bdata, ref ucErrorCode);
            byte[] datas;
            // Success needs both a zero status and a zero card error code, and the result size
            // comes from the block count the library left in ucNumberOfBlocks: 3 blocks give 12
            // bytes.
            if (uiResult == 0 && ucErrorCode == 0)
            {
                datas = new byte[ucNumberOfBlocks * 4];
                Marshal.Copy(bdata, datas, 0, ucNumberOfBlocks * 4);
            }
            else
            {
                datas = null;
            }

            Marshal.FreeHGlobal(bSecurityData);
            Marshal.FreeHGlobal(bdata);
            Marshal.FreeHGlobal(bUid);
            return datas;
        }

        /// <summary>
        /// Write Multiple Blocks ISO15693
        /// </summary>
        public static uint WriteMultipleBlocksISO15693(IntPtr handle, byte[] UID, byte ucFirstBlockNumber, byte ucNumberOfBlocks, byte[] Data)
        {
            // A 1024-byte buffer holds the whole write, and 255 blocks at 4 bytes (1020) fit in
            // it.
            IntPtr Pdata = Marshal.AllocHGlobal(1024);
            IntPtr PUID = Marshal.AllocHGlobal(10);
            byte flag = 0;
            byte ucOutFlags = 0;
            byte ucErrorCode = 0;

            Marshal.Copy(UID, 0, PUID, UID.Length);
            // Data must hold at least 4 * ucNumberOfBlocks bytes or Marshal.Copy throws.
            Marshal.Copy(Data, 0, Pdata, ucNumberOfBlocks * 4);
            uint result;
            byte i;
            // UID byte 6 chooses between flags 0x62 and 0x22, so the UID needs at least 7 bytes.
            if (UID[6] == 0x07)
                flag = 0x62;
            else
                flag = 0x22;
            result = 0;
            // One single-block write per block, each pointing 4 bytes further into the buffer;
            // block ucFirstBlockNumber + i gets bytes 4i to 4i + 3.
            for (i = 0; i < ucNumberOfBlocks; i++)
            {
                result = Clscrfl_SAM.CLSCRF_WriteSingleBlock_15693(handle, flag, 0x21, PUID, (byte)(ucFirstBlockNumber + i), new IntPtr(Pdata.ToInt64() + (i * 4)), ref ucOutFlags, ref ucErrorCode);
                // Stops at the first failure; blocks before it stay written. The DLL status is
                // returned, or the card error code when the status alone is 0.
                if (result != 0 || ucErrorCode != 0)
                {
                    if (result == 0)
                        result = ucErrorCode;
                    break;
                }
            }

            Marshal.FreeHGlobal(Pdata);
            Marshal.FreeHGlobal(PUID);
            return result;
        }

        /// <summary>
        /// SAM switch the 187 holder
        /// </summary>
        public static uint SAMSetHolder(IntPtr handle, byte holder)
        {
            // Returns the holder switch status unchecked.
            uint uiResult = CLSCRF_SAM_SetCurrentHolder(handle, holder);
            return uiResult;
        }
        
        /// <summary>
        /// Gets SAM version
        /// </summary>
        public static byte[] SAMGetVersion(IntPtr handle, byte logicalChannel)
        {
            // The version is copied as 31 bytes out of a 256-byte buffer; SW1 and SW2 are not
            // checked, so only a nonzero status makes the result null.
            IntPtr pVersion = Marshal.AllocHGlobal(256);
            byte[] version = new byte[31];
            byte ucSW1 = 0;
            byte ucSW2 = 0;
            uint uiResult = CLSCRF_SAM_GetVersion(handle, logicalChannel, pVersion, ref ucSW1, ref ucSW2);
            if (uiResult == 0)
            {
                Marshal.Copy(pVersion, version, 0, 31);
                Marshal.FreeHGlobal(pVersion);
            }
            else
            {
                Marshal.FreeHGlobal(pVersion);
                version = null;
            }
            return version;
        }


#region SAM
        /// <summary>
        /// Change key
        /// </summary>
        public static uint SAMChangeKeyEntryPICC(IntPtr handle, byte logicalChannel, byte keyKind, byte keyNo, byte keyPos, byte keyVer, byte[] key)
        {
            // Every field starts at zero and is then filled by GetKeyEntry, so the entry is read,
            // altered and written back.
            byte pucKeyAVersion=0;
            byte pucKeyBVersion = 0;
            byte pucKeyCVersion = 0;
            uint pdwDESFireAID = 0x0;
            byte pucDESFireKeyNo = 0;
            byte pucKeyNoCEK = 0;
            byte pucKeyVCEK = 0;
            byte pucRefNoKUC = 0;
            ushort pSettings = 0;
            byte pExtSettings = 0;
            byte pucSW1 = 0;
            byte pucSW2 = 0;





            // Reads the current entry first; if that read fails its status is returned and no
            // change is attempted.
            uint result = CLSCRF_SAM_GetKeyEntry(handle, logicalChannel, keyKind, keyNo, ref pucKeyAVersion, ref pucKeyBVersion
                , ref pucKeyCVersion, ref pdwDESFireAID, ref pucDESFireKeyNo, ref pucKeyNoCEK, ref pucKeyVCEK, ref pucRefNoKUC
                , ref pSettings, ref pExtSettings, ref pucSW1, ref pucSW2);
            if (result == 0)
            {
                // All three key versions are set to the same keyVer.
                pucKeyAVersion = keyVer;
                pucKeyBVersion = keyVer;
                pucKeyCVersion = keyVer;

                // Clears bit 9 of the settings and keeps the rest: 0x0201 becomes 0x0001.
                pSettings = (ushort)(pSettings & (~(1 << 9)));

                // Replaces the low three bits of the extended settings with 001: 0x2E becomes
                // 0x29.
                pExtSettings = (byte)((pExtSettings & (~0x7)) | 1);
                // Sets the top five bits plus the bit for keyPos: keyPos 0 gives 0xF9 and keyPos 2
                // gives 0xFC. A keyPos of 8 or more shifts the bit out of the byte and leaves
                // 0xF8.
                byte ucNVProgrammingMask = (byte)(0xF8 | (1 << keyPos));

                // Seven bytes are passed as the SAM UID.
                byte[] bSAM_UID = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                IntPtr pbSAM_UID = Marshal.AllocHGlobal(bSAM_UID.Length);
                Marshal.Copy(bSAM_UID, 0, pbSAM_UID, bSAM_UID.Length);

                // The same key goes into all three positions, at most 16 bytes of it, each in its
                // own 16-byte buffer.
                int keyLength = Math.Min(key.Length, 16);
                IntPtr pA = Marshal.AllocHGlobal(16);
                Marshal.Copy(key, 0, pA, keyLength);
                IntPtr pB = Marshal.AllocHGlobal(16);
                Marshal.Copy(key, 0, pB, keyLength);
                IntPtr pC = Marshal.AllocHGlobal(16);
                Marshal.Copy(key, 0, pC, keyLength);

                // The versions, settings and extended settings computed above are written back,
                // with fPlainKeyUpdate 1 and fOfflineKeyChange 0; every buffer is freed after the
                // call.
                result = CLSCRF_SAM_ChangeKeyEntry(
                    handle,
                    logicalChannel,
                    keyNo,
                    keyKind,
                    pA,
                    pB,
                    pC,
                    pdwDESFireAID,
                    pucDESFireKeyNo, pucKeyNoCEK, pucKeyVCEK, pucRefNoKUC,
                    ref pSettings,
                    pucKeyAVersion,
                    pucKeyBVersion,
                    pucKeyCVersion,
                    ref pExtSettings,
                    1,
                    0,
                    pbSAM_UID,
                    ref ucNVProgrammingMask,
                    ref pucSW1,
                    ref pucSW2);

                Marshal.FreeHGlobal(pA);
                Marshal.FreeHGlobal(pB);
                Marshal.FreeHGlobal(pC);
                Marshal.FreeHGlobal(pbSAM_UID);
            }
            // Only the library status is returned; the SW1 and SW2 of either call are not
            // examined.
            return result;            
        }

        /// <summary>
        /// Change SAM KeyEntry
        /// </summary>
        public static uint SAMChangeKeyEntryMifareStandard(IntPtr handle, byte logicalChannel, byte keyNo, byte keyPos, byte keyVer, byte[] keyA, byte[] keyB)
        {
            // Builds the 16-byte key with keyA at offset 0 and keyB at offset 8. Two 6-byte keys
            // give A in bytes 0 to 5, zeros in 6 and 7, B in 8 to 13 and zeros in 14 and 15;
            // either key longer than 8 bytes makes CopyTo throw.
            byte[] key = new byte[16];
            keyA.CopyTo(key, 0);
            keyB.CopyTo(key, 8);
            // Calls the generic change with key kind 0x02.
            return SAMChangeKeyEntryPICC(handle, logicalChannel, 0x02, keyNo, keyPos, keyVer, key);
        }

        /// <summary>
        /// SAM Mifare Standard Operation - Authenticate with Host Code Key
        /// </summary>
        public static uint SAMMifareStandardAuth(IntPtr handle, byte logicalChannel, byte authType, byte keyType, byte keyNo, byte keyVer, byte[] UID, int address)
        {
            byte ucSW1 = 0;
            byte ucSW2 = 0;
            // The flat address is reduced to its sector, using the same mapping as the reader-side
            // helpers.
            byte ucSector = AddressToSector(address);
            IntPtr pbUID = Marshal.AllocHGlobal(UID.Length);
            // As in MifareStandardAuth, only the last 4 UID bytes are sent.
            Marshal.Copy(UID, UID.Length - 4, pbUID, 4);

            // The SAM status words are filled and then dropped; only the library status comes
            // back.
            uint uiResult = CLSCRF_SAM_MifareAuthenticate(handle, logicalChannel, authType, pbUID, keyNo, keyVer, keyType, ucSector, ref ucSW1, ref ucSW2);

            Marshal.FreeHGlobal(pbUID);
            return uiResult;
        }

#endregion SAM

        /// <summary>
        /// Translate Address to Sector
        /// </summary>
        public static byte AddressToSector(int address)
        {
            // Addresses 0x00 to 0x7F form sectors of 4 blocks (address 10 is sector 2). Addresses
            // 0x80 to 0xFF form sectors of 16 blocks starting at sector 0x20 (address 0x85 is
            // sector 32, 0xFF is sector 39). Anything above gives 0xFF.
            if (address <= 0x7F) return (byte)Math.Floor((float)address / 4);
            if (address <= 0xFF) return (byte)(0x20 + Math.Floor((float)(address - 128) / 16));
            return 0xFF;
        }
        /// <summary>
        /// Translate Address to Block
        /// </summary>
        public static byte AddressToBlock(int address)
        {
            // The block is the position within the sector found by AddressToSector: address 10
            // gives block 2, 0x85 gives block 5, 0xFF gives block 15, and anything above 0xFF
            // gives 0xFF.
            if (address <= 0x7F) return (byte)(address % 4);
            if (address <= 0xFF) return (byte)((address - 128) % 16);
            return 0xFF;
        }
       
        #endregion Functions
       
        /// <summary>
        /// Indicator colors, cast to byte when passed to CLSCRF_Led; Blink uses Yellow and Off.
        /// </summary>
        public enum IndicatorState 
        { 
            Off     = 0,
            Green   = 1,
            Red     = 2,
            Yellow  = 3
        };

        /// <summary>
        /// Set by ConnectToCard on every successful activation and left unchanged when activation
        /// fails.
        /// </summary>
        public static bool      _fISO18092  = false;
        /// <summary>
        /// Tag type reported by the library during ConnectToCard; a value of 4 triggers the
        /// BeginType4 step there.
        /// </summary>
        public static byte      _ucTagType  = 0;
        /// <summary>
        /// Chooses the first header byte of the next TransceiveTCL frame: false gives 0x0A and true
        /// gives 0x0B. InitTCL resets it to false and every TransceiveTCL call flips it.
        /// </summary>
        private static bool     _fBNBit     = false;
    }
}
