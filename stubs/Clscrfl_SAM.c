/*
 * Stand-in for the card reader's native library (Clscrfl_SAM.dll) and for the reader itself,
 * with a card and a tag in its field. It is not the maker's library: gcc builds it as
 * libClscrfl_SAM.so, which Mono loads for [DllImport("Clscrfl_SAM.dll")]. It exports only the
 * functions that the helpers in src/Clscrfl_SAM.cs call, and Stub_PutCardA for the tests.
 * Each reader's state lives in the memory behind its handle.
 *
 * Status: 0 success; 0x80100001 InternalError (reader not open: internal error byte 0x01, or
 * already open: 0x02); 0x80100002 null handle; 0x80100003 argument out of range or no device at
 * that index; 0x80100004 no card or tag answers; 0x80100005 the card or the SAM refused.
 * Reader: USB index 0, COM indexes 1 to 255. State word: bit 0 open, bit 1 field on, bits 8 to
 * 15 the RF mode (0x00 ISO 14443A, 0x40 ISO 15693). Switching the field off resets the card.
 * ISO 14443A card (UID 04 A1 B2 C3 D4 E5 F6, ATQ 0x0042, SAK 0x18): MIFARE Classic 4K memory,
 * which MIFARE Plus data also uses, MIFARE Plus AES keys and security level, and Ultralight EV1
 * memory of 41 pages (PWD in page 0x27, the password's bytes in the uint's memory order; PACK in
 * page 0x28). E2 key records and flash values: 40 and 256 of them.
 * ISO 15693 tag: UID 01 02 03 04 05 06 04 E0, 28 blocks of 4 bytes.
 * SAM: holders 0 to 3, 128 key entries. ChangeKeyEntry writes key position A, B or C (key and
 * version) where bit 0, 1 or 2 of the programming mask is set, and every other field always.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

#define ST_OK       0u
#define ST_INTERNAL 0x80100001u
#define ST_HANDLE   0x80100002u
#define ST_PARAM    0x80100003u
#define ST_NOCARD   0x80100004u
#define ST_REFUSED  0x80100005u

#define IE_NOT_OPEN     0x01
#define IE_ALREADY_OPEN 0x02

#define MODE_14443A 0x00
#define MODE_15693  0x40
#define SECTORS     40
#define UL_PAGES    41
#define UL_PWD      0x27
#define UL_PACK     0x28
#define TAG_BLOCKS  28
#define SAM_ENTRIES 128
#define SAM_HOLDERS 4

typedef struct {
    uint8_t uid[10], uidLen, sak, halted, active, sl;
    uint16_t atq;
    uint8_t mem[4096];                /* MIFARE Classic 4K layout */
    int authSector, authAES;          /* the authenticated sector (-1: none), and by which kind */
    uint8_t aesKeys[SECTORS][2][16];  /* MIFARE Plus key A and key B of each sector */
    uint8_t persoValues[256][16];     /* the card's own keys and configuration, by value type */
    uint8_t ul[UL_PAGES][4];
    uint32_t counters[3];
} CardA;

typedef struct {
    uint8_t key[3][16], ver[3];       /* positions A, B and C */
    uint32_t dfAid;
    uint8_t dfKeyNo, cekNo, cekV, kuc, ext;
    uint16_t set;
} SamEntry;

typedef struct {
    int open, field;
    uint8_t mode, lastError, holder;
    uint8_t e2Keys[2][SECTORS][6];    /* by key type (0x60, 0x61) and record number */
    uint8_t flash[256][16];
    CardA card;
    uint8_t tagUid[8], tag[TAG_BLOCKS][4];
    SamEntry sam[SAM_ENTRIES];
} Reader;

static int blocksIn(uint32_t sector) { return sector < 32 ? 4 : 16; }

/* A block of the card's memory, or NULL where the card has none */
static uint8_t *block(CardA *c, uint32_t sector, uint32_t blk)
{
    if (sector >= SECTORS || blk >= (uint32_t)blocksIn(sector)) return NULL;
    return c->mem + 16 * (sector < 32 ? sector * 4 + blk : 128 + (sector - 32) * 16 + blk);
}

static void newCard(CardA *c, const uint8_t *uid, uint8_t uidLen, uint16_t atq, uint8_t sak)
{
    static const uint8_t trailer[16] = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07,
                                         0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
    memset(c, 0, sizeof *c);
    memcpy(c->uid, uid, uidLen);
    c->uidLen = uidLen;
    c->atq = atq;
    c->sak = sak;
    c->authSector = -1;
    for (uint32_t s = 0; s < SECTORS; s++)
        memcpy(block(c, s, blocksIn(s) - 1), trailer, 16);
    memcpy(c->mem, uid, uidLen);
    /* Ultralight pages 0 to 2: UID0-2 and BCC0, UID3-6, BCC1 */
    memcpy(c->ul[0], c->uid, 3);
    c->ul[0][3] = 0x88 ^ c->uid[0] ^ c->uid[1] ^ c->uid[2];
    memcpy(c->ul[1], c->uid + 3, 4);
    c->ul[2][0] = c->uid[3] ^ c->uid[4] ^ c->uid[5] ^ c->uid[6];
    memset(c->ul[UL_PWD], 0xFF, 4);
}

static uint32_t ready(Reader *r)
{
    if (!r) return ST_HANDLE;
    if (!r->open) { r->lastError = IE_NOT_OPEN; return ST_INTERNAL; }
    return ST_OK;
}

/* The reader is open with its field on in ISO 14443A mode */
static uint32_t fieldA(Reader *r)
{
    uint32_t st = ready(r);
    if (st) return st;
    return r->field && r->mode == MODE_14443A ? ST_OK : ST_NOCARD;
}

/* ... and the card is activated */
static uint32_t cardReady(Reader *r)
{
    uint32_t st = fieldA(r);
    if (st) return st;
    return r->card.active ? ST_OK : ST_NOCARD;
}

static void resetCard(CardA *c) { c->halted = c->active = 0; c->authSector = -1; }

static uint32_t authResult(CardA *c, int ok, uint32_t sector, int aes)
{
    c->authSector = ok ? (int)sector : -1;
    c->authAES = aes;
    return ok ? ST_OK : ST_REFUSED;
}

/* MIFARE Classic: the UID's last four bytes and the sector trailer's key of that type (0x60 key A,
   0x61 key B); key NULL fails */
static uint32_t classicAuth(CardA *c, uint8_t keyType, const uint8_t *uid4, uint32_t sector, const uint8_t *key)
{
    int ok = key && (keyType == 0x60 || keyType == 0x61) && sector < SECTORS && !memcmp(uid4, c->uid + c->uidLen - 4, 4) &&
             !memcmp(key, block(c, sector, blocksIn(sector) - 1) + (keyType == 0x60 ? 0 : 10), 6);
    return authResult(c, ok, sector, 0);
}

/* count blocks from (sector, blk), all in the sector authenticated by this kind (AES or not) */
static uint32_t authBlocks(Reader *r, int aes, uint32_t sector, uint32_t blk, uint32_t count, uint8_t **p)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (r->card.authSector != (int)sector || r->card.authAES != aes || count == 0 ||
        blk + count > (uint32_t)blocksIn(sector)) return ST_REFUSED;
    *p = block(&r->card, sector, blk);
    return ST_OK;
}

static uint32_t plusAuth(Reader *r, uint8_t keyType, uint32_t sector, uint32_t flashAddress)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    CardA *c = &r->card;
    int ok = c->sl == 3 && (keyType == 0x4A || keyType == 0x4B) && sector < SECTORS && flashAddress < 256 &&
             !memcmp(r->flash[flashAddress], c->aesKeys[sector][keyType - 0x4A], 16);
    return authResult(c, ok, sector, 1);
}

static uint32_t openReader(Reader *r, int present)
{
    if (!r) return ST_HANDLE;
    if (r->open) { r->lastError = IE_ALREADY_OPEN; return ST_INTERNAL; }
    if (!present) return ST_PARAM;
    r->open = 1;
    return ST_OK;
}

/* ISO 15693: open, field on in ISO 15693 mode, and the tag of this UID answers */
static uint32_t tagAddressed(Reader *r, const uint8_t *uid)
{
    uint32_t st = ready(r);
    if (st) return st;
    return r->field && r->mode == MODE_15693 && !memcmp(uid, r->tagUid, 8) ? ST_OK : ST_NOCARD;
}

/* ISO 15693 answer: error flag and error code 0x10 for a block that the tag lacks */
static int blockError(int missing, uint8_t *outFlags, uint8_t *err)
{
    *outFlags = missing ? 0x01 : 0x00;
    *err = missing ? 0x10 : 0x00;
    return missing;
}

static uint32_t samAnswer(uint32_t st, uint8_t *sw1, uint8_t *sw2)
{
    *sw1 = st ? 0x69 : 0x90;
    *sw2 = st ? 0x82 : 0x00;
    return st;
}

EXPORT uint32_t CLSCRF_Create(Reader **handle)
{
    static const uint8_t uid[7] = { 0x04, 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6 };
    static const uint8_t tagUid[8] = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x04, 0xE0 };
    if (!handle) return ST_HANDLE;
    Reader *r = calloc(1, sizeof *r);
    newCard(&r->card, uid, sizeof uid, 0x0042, 0x18);
    memcpy(r->tagUid, tagUid, 8);
    *handle = r;
    return ST_OK;
}

/* For tests: puts another ISO 14443A card, new in every other respect, in the reader's field */
EXPORT uint32_t Stub_PutCardA(Reader *r, const uint8_t *uid, uint8_t uidLen, uint16_t atq, uint8_t sak)
{
    if (!r) return ST_HANDLE;
    if (uidLen < 4 || uidLen > 10) return ST_PARAM;
    newCard(&r->card, uid, uidLen, atq, sak);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_OpenUSB(Reader *r, uint32_t index, uint32_t logFile)
{
    return openReader(r, index == 0);
}

EXPORT uint32_t CLSCRF_OpenRS(Reader *r, uint32_t index, uint32_t baudrate, uint32_t logFile)
{
    return openReader(r, index >= 1 && index <= 255);
}

EXPORT uint32_t CLSCRF_GetLastInternalError(Reader *r, uint8_t *error)
{
    if (!r) return ST_HANDLE;
    *error = r->lastError;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_GetState(Reader *r, uint32_t *state)
{
    if (!r) return ST_HANDLE;
    *state = (r->open ? 0x01u : 0) | (r->field ? 0x02u : 0) | (uint32_t)r->mode << 8;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Get_Mfrc_Version(Reader *r, uint8_t *version)
{
    static const uint8_t v[6] = { 0x01, 0x05, 0x00, 0x02, 0x10, 0x26 };
    uint32_t st = ready(r);
    if (st) return st;
    memcpy(version, v, 6);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Led(Reader *r, uint8_t blinkColor, uint8_t blinkCount, uint8_t postColor)
{
    uint32_t st = ready(r);
    if (st) return st;
    return blinkColor > 3 || postColor > 3 || blinkCount == 0 ? ST_PARAM : ST_OK;
}

EXPORT uint32_t CLSCRF_Sound(Reader *r, uint8_t beepCount)
{
    uint32_t st = ready(r);
    if (st) return st;
    return beepCount == 0 ? ST_PARAM : ST_OK;
}

EXPORT uint32_t CLSCRF_Mfrc_On(Reader *r)
{
    uint32_t st = ready(r);
    if (st) return st;
    r->field = 1;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Mfrc_Off(Reader *r)
{
    uint32_t st = ready(r);
    if (st) return st;
    r->field = 0;
    resetCard(&r->card);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Mfrc_Rf_Off_On(Reader *r, uint16_t delay)
{
    uint32_t st = CLSCRF_Mfrc_Off(r);
    if (st) return st;
    r->field = delay != 0;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Mfrc_Set_Rf_Mode(Reader *r, uint8_t mode)
{
    uint32_t st = ready(r);
    if (st) return st;
    if (mode != MODE_14443A && mode != MODE_15693) return ST_PARAM;
    r->mode = mode;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Activate_Idle_A(Reader *r, uint16_t *atq, uint8_t *sak, uint8_t *uid, uint32_t *uidLength)
{
    uint32_t st = fieldA(r);
    if (st) return st;
    CardA *c = &r->card;
    if (c->halted) return ST_NOCARD;
    resetCard(c);
    c->active = 1;
    *atq = c->atq;
    *sak = c->sak;
    memcpy(uid, c->uid, c->uidLen);
    *uidLength = c->uidLen;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Halt_A(Reader *r)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    resetCard(&r->card);
    r->card.halted = 1;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_Activate_Wakeup_A(Reader *r, const uint8_t *uid, uint32_t uidLength, uint16_t *atq, uint8_t *sak)
{
    uint32_t st = fieldA(r);
    if (st) return st;
    CardA *c = &r->card;
    if (uidLength != c->uidLen || memcmp(uid, c->uid, uidLength)) return ST_NOCARD;
    resetCard(c);
    c->active = 1;
    *atq = c->atq;
    *sak = c->sak;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_ISO14443A_4_RATS(Reader *r, uint8_t cid, uint8_t *ats)
{
    static const uint8_t answer[5] = { 0x05, 0x78, 0x80, 0x70, 0x02 };
    uint32_t st = cardReady(r);
    if (st) return st;
    if (!(r->card.sak & 0x20)) return ST_REFUSED;
    memcpy(ats, answer, sizeof answer);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_NFC_ForumTags_SupposeTypeISO14443A(Reader *r, uint16_t *atq, uint8_t sak, uint8_t *tagType)
{
    uint32_t st = ready(r);
    if (st) return st;
    *tagType = (sak & 0x20) ? 4 : sak == 0x00 ? 2 : 0;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_NFC_ForumTags_BeginType4(Reader *r)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    return (r->card.sak & 0x20) ? ST_OK : ST_REFUSED;
}

EXPORT uint32_t CLSCRF_MifareStandard_WriteKeyToE2(Reader *r, uint8_t keyType, uint32_t recNo, const uint8_t *key)
{
    uint32_t st = ready(r);
    if (st) return st;
    if ((keyType != 0x60 && keyType != 0x61) || recNo >= SECTORS) return ST_PARAM;
    memcpy(r->e2Keys[keyType & 1][recNo], key, 6);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareStandard_AuthE2(Reader *r, uint8_t keyType, const uint8_t *uid, uint32_t sector)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    return classicAuth(&r->card, keyType, uid, sector, sector < SECTORS ? r->e2Keys[keyType & 1][sector] : NULL);
}

EXPORT uint32_t CLSCRF_MifareStandard_Read(Reader *r, uint32_t sector, uint32_t blk, uint8_t *data)
{
    uint8_t *p;
    uint32_t st = authBlocks(r, 0, sector, blk, 1, &p);
    if (st) return st;
    memcpy(data, p, 16);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareStandard_Write(Reader *r, uint32_t sector, uint32_t blk, const uint8_t *data)
{
    uint8_t *p;
    uint32_t st = authBlocks(r, 0, sector, blk, 1, &p);
    if (st) return st;
    memcpy(p, data, 16);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareUltralight_Read(Reader *r, uint8_t page, uint8_t *data)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (page >= UL_PAGES) return ST_REFUSED;
    for (int i = 0; i < 4; i++)
        memcpy(data + 4 * i, r->card.ul[(page + i) % UL_PAGES], 4);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareUltralight_Write(Reader *r, uint8_t page, const uint8_t *data)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (page >= UL_PAGES) return ST_REFUSED;
    memcpy(r->card.ul[page], data, 4);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareUltralightEV1_ReadCounter(Reader *r, uint8_t counter, uint32_t *value)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (counter > 2) return ST_REFUSED;
    *value = r->card.counters[counter];
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareUltralightEV1_IncrementCounter(Reader *r, uint8_t counter, uint32_t value)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (counter > 2 || (uint64_t)r->card.counters[counter] + value > 0xFFFFFF) return ST_REFUSED;
    r->card.counters[counter] += value;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareUltralightEV1_GetVersion(Reader *r, uint8_t *version)
{
    static const uint8_t v[8] = { 0x00, 0x04, 0x03, 0x01, 0x01, 0x00, 0x0E, 0x03 };
    uint32_t st = cardReady(r);
    if (st) return st;
    memcpy(version, v, 8);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifareUltralightEV1_AuthenticatePassword(Reader *r, const uint32_t *password, uint16_t *ack)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (memcmp(password, r->card.ul[UL_PWD], 4)) return ST_REFUSED;
    memcpy(ack, r->card.ul[UL_PACK], 2);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_WriteFlashValue(Reader *r, uint32_t address, const uint8_t *value)
{
    uint32_t st = ready(r);
    if (st) return st;
    if (address >= 256) return ST_PARAM;
    memcpy(r->flash[address], value, 16);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifarePlus_WritePersoExplicit(Reader *r, uint8_t valueType, uint8_t sector, uint8_t blk, const uint8_t *data)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    CardA *c = &r->card;
    uint8_t *dst = NULL;
    if (c->sl != 0) return ST_REFUSED;
    if (valueType == 0x00)
        dst = block(c, sector, blk);
    else if ((valueType == 0x4A || valueType == 0x4B) && sector < SECTORS)
        dst = c->aesKeys[sector][valueType - 0x4A];
    else if (valueType == 0x80 || (valueType >= 0x90 && valueType <= 0x94) ||
             (valueType >= 0xA0 && valueType <= 0xA3) || (valueType >= 0xB0 && valueType <= 0xB3))
        dst = c->persoValues[valueType];
    if (!dst) return ST_PARAM;
    memcpy(dst, data, 16);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifarePlus_CommitPerso(Reader *r)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (r->card.sl != 0) return ST_REFUSED;
    r->card.sl = 3;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifarePlus_Authenticate(Reader *r, uint8_t authType, uint8_t keyType, uint8_t sector,
                                               uint32_t keyFlashAddress, uint8_t lenCap, const uint8_t *pcdCap)
{
    return plusAuth(r, keyType, sector, keyFlashAddress);
}

EXPORT uint32_t CLSCRF_MifarePlusEV1_Authenticate(Reader *r, uint8_t secLevel, uint8_t tcl, uint8_t authType, uint8_t keyType,
                                                  uint8_t sector, uint16_t keyFlashAddress, uint8_t lenDiv, const uint8_t *div,
                                                  uint8_t lenCap, const uint8_t *pcdCap, uint8_t *rcOut, uint8_t *tcOut)
{
    return plusAuth(r, keyType, sector, keyFlashAddress);
}

EXPORT uint32_t CLSCRF_MifarePlus_ReadData(Reader *r, uint8_t encryptionMode, uint8_t valueType, uint8_t sector,
                                           uint8_t blk, uint8_t count, uint8_t *data)
{
    uint8_t *p;
    uint32_t st = authBlocks(r, 1, sector, blk, count, &p);
    if (st) return st;
    memcpy(data, p, 16 * count);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_MifarePlus_WriteData(Reader *r, uint8_t encryptionMode, uint8_t valueType, uint8_t sector,
                                            uint8_t blk, uint8_t count, const uint8_t *data)
{
    uint8_t *p;
    uint32_t st = authBlocks(r, 1, sector, blk, count, &p);
    if (st) return st;
    memcpy(p, data, 16 * count);
    return ST_OK;
}

/* ISO 14443-4: an I-block (PCB 0x0A or 0x0B, CID) is answered with the same PCB and CID, the whole
   frame received, and 90 00 */
EXPORT uint32_t CLSCRF_DirectIO_Card(Reader *r, const uint8_t *send, uint32_t sendLength, uint32_t timeout,
                                     uint8_t *recv, uint32_t *recvLength)
{
    uint32_t st = cardReady(r);
    if (st) return st;
    if (sendLength < 2 || (send[0] != 0x0A && send[0] != 0x0B)) return ST_REFUSED;
    if (*recvLength < sendLength + 4) return ST_PARAM;
    recv[0] = send[0];
    recv[1] = send[1];
    memcpy(recv + 2, send, sendLength);
    recv[sendLength + 2] = 0x90;
    recv[sendLength + 3] = 0x00;
    *recvLength = sendLength + 4;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_FindAllTags_15693(Reader *r, uint8_t flags, uint8_t afi, uint8_t *recv, uint32_t *recvLength)
{
    uint32_t st = ready(r);
    if (st) return st;
    uint32_t found = r->field && r->mode == MODE_15693;
    if (*recvLength < 8 * found) return ST_PARAM;
    memcpy(recv, r->tagUid, 8 * found);
    *recvLength = 8 * found;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_ReadMultipleBlocks_15693(Reader *r, uint8_t flags, uint8_t command, const uint8_t *uid, uint8_t first,
                                                uint8_t *count, uint8_t *outFlags, uint8_t *securityStatus, uint8_t *data,
                                                uint8_t *errorCode)
{
    uint32_t st = tagAddressed(r, uid);
    if (st) return st;
    if (blockError(first + *count > TAG_BLOCKS, outFlags, errorCode)) return ST_OK;
    memset(securityStatus, 0, *count);
    memcpy(data, r->tag[first], 4 * *count);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_WriteSingleBlock_15693(Reader *r, uint8_t flags, uint8_t command, const uint8_t *uid, uint8_t blk,
                                              const uint8_t *data, uint8_t *outFlags, uint8_t *errorCode)
{
    uint32_t st = tagAddressed(r, uid);
    if (st) return st;
    if (blockError(blk >= TAG_BLOCKS, outFlags, errorCode)) return ST_OK;
    memcpy(r->tag[blk], data, 4);
    return ST_OK;
}

EXPORT uint32_t CLSCRF_SAM_SetCurrentHolder(Reader *r, uint8_t holder)
{
    uint32_t st = ready(r);
    if (st) return st;
    if (holder >= SAM_HOLDERS) return ST_PARAM;
    r->holder = holder;
    return ST_OK;
}

EXPORT uint32_t CLSCRF_SAM_GetVersion(Reader *r, uint8_t lc, uint8_t *version, uint8_t *sw1, uint8_t *sw2)
{
    /* hardware and software vendor, type, subtype, version, storage size, protocol; UID; batch;
       production week and year; global crypto settings */
    static const uint8_t v[31] = { 0x04, 0x01, 0x01, 0x03, 0x02, 0x28, 0x01,
                                   0x04, 0x01, 0x01, 0x03, 0x02, 0x28, 0x01,
                                   0x04, 0x5A, 0x13, 0x22, 0x6B, 0x31, 0x80,
                                   0x11, 0x22, 0x33, 0x44, 0x55, 0x2C, 0x26, 0x00, 0x00, 0xA2 };
    uint32_t st = ready(r);
    if (!st) memcpy(version, v, sizeof v);
    return samAnswer(st, sw1, sw2);
}

EXPORT uint32_t CLSCRF_SAM_GetKeyEntry(Reader *r, uint8_t lc, uint8_t keyKind, uint8_t keyNo, uint8_t *verA, uint8_t *verB,
                                       uint8_t *verC, uint32_t *dfAid, uint8_t *dfKeyNo, uint8_t *cekNo, uint8_t *cekV,
                                       uint8_t *kuc, uint16_t *settings, uint8_t *extSettings, uint8_t *sw1, uint8_t *sw2)
{
    uint32_t st = ready(r);
    if (!st && keyNo >= SAM_ENTRIES) st = ST_REFUSED;
    if (!st)
    {
        SamEntry *e = &r->sam[keyNo];
        *verA = e->ver[0]; *verB = e->ver[1]; *verC = e->ver[2];
        *dfAid = e->dfAid; *dfKeyNo = e->dfKeyNo; *cekNo = e->cekNo; *cekV = e->cekV; *kuc = e->kuc;
        *settings = e->set; *extSettings = e->ext;
    }
    return samAnswer(st, sw1, sw2);
}

EXPORT uint32_t CLSCRF_SAM_ChangeKeyEntry(Reader *r, uint8_t lc, uint8_t keyNo, uint8_t keyKind, const uint8_t *keyA,
                                          const uint8_t *keyB, const uint8_t *keyC, uint32_t dfAid, uint8_t dfKeyNo,
                                          uint8_t cekNo, uint8_t cekV, uint8_t kuc, const uint16_t *settings, uint8_t verA,
                                          uint8_t verB, uint8_t verC, const uint8_t *extSettings, uint32_t plainKeyUpdate,
                                          uint32_t offlineKeyChange, const uint8_t *samUid, const uint8_t *programmingMask,
                                          uint8_t *sw1, uint8_t *sw2)
{
    const uint8_t *keys[3] = { keyA, keyB, keyC }, versions[3] = { verA, verB, verC };
    uint32_t st = ready(r);
    if (!st && keyNo >= SAM_ENTRIES) st = ST_REFUSED;
    if (!st)
    {
        SamEntry *e = &r->sam[keyNo];
        for (int i = 0; i < 3; i++)
            if (*programmingMask & (1 << i))
            {
                memcpy(e->key[i], keys[i], 16);
                e->ver[i] = versions[i];
            }
        e->dfAid = dfAid; e->dfKeyNo = dfKeyNo; e->cekNo = cekNo; e->cekV = cekV; e->kuc = kuc;
        e->set = *settings; e->ext = *extSettings;
    }
    return samAnswer(st, sw1, sw2);
}

/* MIFARE Classic authentication with the key of entry keyNo's first position whose version is
   keyVer: key A in bytes 0 to 5, key B in bytes 8 to 13 */
EXPORT uint32_t CLSCRF_SAM_MifareAuthenticate(Reader *r, uint8_t lc, uint8_t authType, const uint8_t *uid, uint8_t keyNo,
                                              uint8_t keyVer, uint8_t keyType, uint32_t sector, uint8_t *sw1, uint8_t *sw2)
{
    const uint8_t *key = NULL;
    uint32_t st = cardReady(r);
    if (!st)
    {
        for (int i = 0; !key && keyNo < SAM_ENTRIES && i < 3; i++)
            if (r->sam[keyNo].ver[i] == keyVer)
                key = r->sam[keyNo].key[i] + (keyType == 0x60 ? 0 : 8);
        st = classicAuth(&r->card, keyType, uid, sector, key);
    }
    return samAnswer(st, sw1, sw2);
}
