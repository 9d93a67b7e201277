/*
 * Stand-in for the label printer's native library BPLADLL.dll and for the printer itself.
 * It is not the vendor's library: it is written from the calls of Form1 and SNBC.BPLADLL,
 * and is built as libBPLADLL.so, which Mono loads for DllImport("BPLADLL.dll").
 *
 * The printer is a folder: $BPLADLL_PRINTER_DIR, else the working directory. Each open
 * connection is a file there named after its port, and every successful call appends one
 * text line to it: the call's name and its values by name. The printer's status reply is
 * the file "<port file>.status". No device and no network is touched.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The parameter blocks, byte for byte as SNBC.BPLADLL marshals them. */
typedef struct { char cPortName[64]; int iBaudrate, iCheckEnable, iCheckTimeout, iDataBits, iFlowControl, iParity, iStopBits; } COMPara;
typedef struct { char cPortName[64]; } LPTPara;
typedef struct { int iUSBMode, iDevID; char cDevName[256]; } USBPara;
typedef struct { char cIPAddr[64]; int iNetPort; } NetPara;
typedef struct { char cDrvName[256]; } DrvPara;
typedef struct { int iOutMode, iPaperType, iPrintMode, iAllRotateMode, iAllMirror; } BasePara;
typedef struct { const char *cCodeData; int iDataLen, iStartX, iStartY, iRotate, iBaseWidth, iBaseHeight, iScaleWidth, iScaleHeight, iRow, iColumn, iCutMode, iLeve, iDataMode; } PDFPrintPara;
typedef struct { const char *cText; int iStartX, iStartY; char cFontName[64]; int iFontHeight, iFontWidth, iBold, iItalic, iUnderline, iRotate; } TruetypePrintPara;
typedef struct { const char *cTextData; int iStartX, iStartY, iFontType, iHeightMultiple, iWidthMultiple, iSpace, iRotate, iMirrorEnable; } InnerFontPrintPara;
typedef struct { const char *cCodeData; int iType, iRotate, iStartX, iStartY, iHeight, iNumberBase; } Code128PrintPara;
typedef struct { const char *cCodeData; int iStartX, iStartY, iDataLen; } MAXIPrintPara;
typedef struct { const char *cCodeData; int iDataLen, iStartX, iStartY, iLanguageMode, iWeigth, iSymbolType; } QRPrintPara;
typedef struct { int iStartX, iStartY, iEndX, iEndY, iLineWidth; } LinePrintPara;
typedef struct { int iStartX, iStartY, iWidth, iHeight, iVertical, iHorizontal; } BoxPrintPara;
typedef struct { int iCenterX, iCenterY, iRadius, iLineWidth; } CirclePrintPara;
typedef struct { char cImageName[64]; int iStartX, iStartY, iPointWidth, iPointHeight; } DownLoadingImagePrintPara;
typedef struct { char cImageName[256]; int iStartX, iStartY; } ImagePrintPara;
typedef struct { char cImageFileName[256]; int iGrayMode; } GrayImagePrintPara;

#define MAX_PORTS 256
#define MAX_IMAGES 16

typedef struct {
    FILE *file;                         /* the port's file, open for appending; NULL when free */
    char path[1024];
    int inLabel;                        /* between Prt_EnterLabelMode and Prt_EndLabelAndPrint */
    int imageCount;
    char images[MAX_IMAGES][64];        /* names given to Ctrl_DownLoadImage */
} Port;

static Port ports[MAX_PORTS];
static char line[8192];
static size_t used;

static Port *port(int h)
{
    return (h >= 0 && h < MAX_PORTS && ports[h].file) ? &ports[h] : NULL;
}

/* Appends to the line being built; a call's line reaches the file only when the call succeeds. */
static void add(const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    int n = vsnprintf(line + used, sizeof line - used, fmt, ap);
    va_end(ap);
    if (n > 0)
        used = (used + n < sizeof line) ? used + n : sizeof line - 1;
}

/* Text as the call passed it: at most max characters, up to the terminating zero. */
static void text(const char *name, const char *s, int max)
{
    add(" %s=\"%.*s\"", name, s ? (int)strnlen(s, max < 0 ? 0 : (size_t)max) : 0, s ? s : "");
}

static void begin(const char *call)
{
    used = 0;
    add("%s", call);
}

static int commit(Port *p)
{
    fprintf(p->file, "%s\n", line);
    fflush(p->file);
    return 0;
}

/* Reads the width and height of a BMP file; -1 when it is missing or not a BMP. */
static int read_bmp(const char *file, int *width, int *height)
{
    unsigned char head[26];
    FILE *f = fopen(file, "rb");
    size_t n = f ? fread(head, 1, sizeof head, f) : 0;
    int32_t w, h;
    if (f)
        fclose(f);
    if (n < sizeof head || head[0] != 'B' || head[1] != 'M')
        return -1;
    memcpy(&w, head + 18, 4);
    memcpy(&h, head + 22, 4);
    *width = w;
    *height = h;
    return 0;
}

/* The index of a downloaded image's name, or imageCount when it was not downloaded. */
static int find_image(Port *p, const char *name)
{
    int i;
    for (i = 0; i < p->imageCount && strncmp(p->images[i], name, sizeof p->images[i]) != 0; i++)
        ;
    return i;
}

int Comm_OpenPort(int iPortType, void *pPortPara, int iParaLen, int iOpenType, const char *cDevInfoFileName)
{
    char name[320];
    const char *dir = getenv("BPLADLL_PRINTER_DIR");
    int h;

    if (pPortPara == NULL)
        return -1;
    begin("Comm_OpenPort");
    add(" iPortType=%d", iPortType);
    switch (iPortType) {
    case 1: {
        COMPara *s = pPortPara;
        if (iParaLen != (int)sizeof *s)
            return -1;
        snprintf(name, sizeof name, "%.*s", (int)sizeof s->cPortName, s->cPortName);
        text("cPortName", s->cPortName, sizeof s->cPortName);
        add(" iBaudrate=%d iCheckEnable=%d iCheckTimeout=%d iDataBits=%d iFlowControl=%d iParity=%d iStopBits=%d",
            s->iBaudrate, s->iCheckEnable, s->iCheckTimeout, s->iDataBits, s->iFlowControl, s->iParity, s->iStopBits);
        break;
    }
    case 2: {
        LPTPara *s = pPortPara;
        if (iParaLen != (int)sizeof *s)
            return -1;
        snprintf(name, sizeof name, "%.*s", (int)sizeof s->cPortName, s->cPortName);
        text("cPortName", s->cPortName, sizeof s->cPortName);
        break;
    }
    case 3: {
        USBPara *s = pPortPara;
        if (iParaLen != (int)sizeof *s)
            return -1;
        if (s->iUSBMode == 1)
            snprintf(name, sizeof name, "%.*s", (int)sizeof s->cDevName, s->cDevName);
        else
            snprintf(name, sizeof name, "USB");
        add(" iUSBMode=%d iDevID=%d", s->iUSBMode, s->iDevID);
        text("cDevName", s->cDevName, sizeof s->cDevName);
        break;
    }
    case 4: {
        NetPara *s = pPortPara;
        if (iParaLen != (int)sizeof *s)
            return -1;
        snprintf(name, sizeof name, "%.*s_%d", (int)sizeof s->cIPAddr, s->cIPAddr, s->iNetPort);
        text("cIPAddr", s->cIPAddr, sizeof s->cIPAddr);
        add(" iNetPort=%d", s->iNetPort);
        break;
    }
    case 5: {
        DrvPara *s = pPortPara;
        if (iParaLen != (int)sizeof *s)
            return -1;
        snprintf(name, sizeof name, "%.*s", (int)sizeof s->cDrvName, s->cDrvName);
        text("cDrvName", s->cDrvName, sizeof s->cDrvName);
        break;
    }
    default:
        return -1;
    }
    add(" iOpenType=%d", iOpenType);
    text("cDevInfoFileName", cDevInfoFileName, 1 << 20);

    for (h = 0; h < MAX_PORTS && ports[h].file; h++)
        ;
    if (h == MAX_PORTS)
        return -1;
    snprintf(ports[h].path, sizeof ports[h].path, "%s/%s", dir ? dir : ".", name);
    ports[h].file = fopen(ports[h].path, "a");
    if (ports[h].file == NULL)
        return -1;
    commit(&ports[h]);
    return h;
}

int Comm_ClosePort(int hPort)
{
    Port *p = port(hPort);
    if (p == NULL)
        return -1;
    begin("Comm_ClosePort");
    commit(p);
    fclose(p->file);
    memset(p, 0, sizeof *p);
    return 0;
}

int Set_BasePara(int hPort, BasePara *s, int iParaLen)
{
    Port *p = port(hPort);
    if (p == NULL || s == NULL || iParaLen != (int)sizeof *s)
        return -1;
    begin("Set_BasePara");
    add(" iOutMode=%d iPaperType=%d iPrintMode=%d iAllRotateMode=%d iAllMirror=%d",
        s->iOutMode, s->iPaperType, s->iPrintMode, s->iAllRotateMode, s->iAllMirror);
    return commit(p);
}

int Set_PaperLength(int hPort, int iPaperLength)
{
    Port *p = port(hPort);
    if (p == NULL)
        return -1;
    begin("Set_PaperLength");
    add(" iPaperLength=%d", iPaperLength);
    return commit(p);
}

int Set_OutPosition(int hPort, int iOutPosition)
{
    Port *p = port(hPort);
    if (p == NULL)
        return -1;
    begin("Set_OutPosition");
    add(" iOutPosition=%d", iOutPosition);
    return commit(p);
}

int Prt_EnterLabelMode(int hPort, int iMode, int iLabelWidth, int iOffsetX, int iOffsetY, int iSpeed, int iDeepness)
{
    Port *p = port(hPort);
    if (p == NULL)
        return -1;
    p->inLabel = 1;
    begin("Prt_EnterLabelMode");
    add(" iMode=%d iLabelWidth=%d iOffsetX=%d iOffsetY=%d iSpeed=%d iDeepness=%d",
        iMode, iLabelWidth, iOffsetX, iOffsetY, iSpeed, iDeepness);
    return commit(p);
}

#define PARA(T) T *s = pFieldPara; if (iParaLen != (int)sizeof *s) return -1

int Prt_LabelPrintSetting(int hPort, int iFieldType, void *pFieldPara, int iParaLen, int iReserved)
{
    Port *p = port(hPort);
    int width, height;

    if (p == NULL || !p->inLabel || pFieldPara == NULL)
        return -1;
    begin("Prt_LabelPrintSetting");
    add(" iFieldType=%d", iFieldType);
    switch (iFieldType) {
    case 1: {
        PARA(LinePrintPara);
        add(" iStartX=%d iStartY=%d iEndX=%d iEndY=%d iLineWidth=%d", s->iStartX, s->iStartY, s->iEndX, s->iEndY, s->iLineWidth);
        break;
    }
    case 2: {
        PARA(BoxPrintPara);
        add(" iStartX=%d iStartY=%d iWidth=%d iHeight=%d iVertical=%d iHorizontal=%d",
            s->iStartX, s->iStartY, s->iWidth, s->iHeight, s->iVertical, s->iHorizontal);
        break;
    }
    case 3: {
        PARA(CirclePrintPara);
        add(" iCenterX=%d iCenterY=%d iRadius=%d iLineWidth=%d", s->iCenterX, s->iCenterY, s->iRadius, s->iLineWidth);
        break;
    }
    case 4: {
        PARA(InnerFontPrintPara);
        text("cTextData", s->cTextData, 1 << 20);
        add(" iStartX=%d iStartY=%d iFontType=%d iHeightMultiple=%d iWidthMultiple=%d iSpace=%d iRotate=%d iMirrorEnable=%d",
            s->iStartX, s->iStartY, s->iFontType, s->iHeightMultiple, s->iWidthMultiple, s->iSpace, s->iRotate, s->iMirrorEnable);
        break;
    }
    case 11: {
        PARA(Code128PrintPara);
        text("cCodeData", s->cCodeData, 1 << 20);
        add(" iType=%d iRotate=%d iStartX=%d iStartY=%d iHeight=%d iNumberBase=%d",
            s->iType, s->iRotate, s->iStartX, s->iStartY, s->iHeight, s->iNumberBase);
        break;
    }
    case 27: {
        PARA(PDFPrintPara);
        text("cCodeData", s->cCodeData, s->iDataLen);
        add(" iDataLen=%d iStartX=%d iStartY=%d iRotate=%d iBaseWidth=%d iBaseHeight=%d iScaleWidth=%d iScaleHeight=%d"
            " iRow=%d iColumn=%d iCutMode=%d iLeve=%d iDataMode=%d",
            s->iDataLen, s->iStartX, s->iStartY, s->iRotate, s->iBaseWidth, s->iBaseHeight, s->iScaleWidth, s->iScaleHeight,
            s->iRow, s->iColumn, s->iCutMode, s->iLeve, s->iDataMode);
        break;
    }
    case 28: {
        PARA(QRPrintPara);
        text("cCodeData", s->cCodeData, s->iDataLen);
        add(" iDataLen=%d iStartX=%d iStartY=%d iLanguageMode=%d iWeigth=%d iSymbolType=%d",
            s->iDataLen, s->iStartX, s->iStartY, s->iLanguageMode, s->iWeigth, s->iSymbolType);
        break;
    }
    case 29: {
        PARA(MAXIPrintPara);
        text("cCodeData", s->cCodeData, s->iDataLen);
        add(" iStartX=%d iStartY=%d iDataLen=%d", s->iStartX, s->iStartY, s->iDataLen);
        break;
    }
    case 30: {
        PARA(ImagePrintPara);
        if (read_bmp(s->cImageName, &width, &height) != 0)
            return -1;
        text("cImageName", s->cImageName, sizeof s->cImageName);
        add(" iStartX=%d iStartY=%d width=%d height=%d", s->iStartX, s->iStartY, width, height);
        break;
    }
    case 31: {
        PARA(DownLoadingImagePrintPara);
        if (find_image(p, s->cImageName) == p->imageCount)
            return -1;
        text("cImageName", s->cImageName, sizeof s->cImageName);
        add(" iStartX=%d iStartY=%d iPointWidth=%d iPointHeight=%d", s->iStartX, s->iStartY, s->iPointWidth, s->iPointHeight);
        break;
    }
    case 32: {
        PARA(GrayImagePrintPara);
        if (read_bmp(s->cImageFileName, &width, &height) != 0)
            return -1;
        text("cImageFileName", s->cImageFileName, sizeof s->cImageFileName);
        add(" iGrayMode=%d width=%d height=%d", s->iGrayMode, width, height);
        break;
    }
    case 33: {
        PARA(TruetypePrintPara);
        text("cText", s->cText, 1 << 20);
        text("cFontName", s->cFontName, sizeof s->cFontName);
        add(" iStartX=%d iStartY=%d iFontHeight=%d iFontWidth=%d iBold=%d iItalic=%d iUnderline=%d iRotate=%d",
            s->iStartX, s->iStartY, s->iFontHeight, s->iFontWidth, s->iBold, s->iItalic, s->iUnderline, s->iRotate);
        break;
    }
    default:
        return -1;
    }
    add(" iReserved=%d", iReserved);
    return commit(p);
}

int Prt_LastFieldSetting(int hPort, const char *cData, int iDataLen, const char *cFormat, int iStart, int iLength)
{
    Port *p = port(hPort);
    if (p == NULL || !p->inLabel)
        return -1;
    begin("Prt_LastFieldSetting");
    text("cData", cData, iDataLen);
    add(" iDataLen=%d", iDataLen);
    text("cFormat", cFormat, 1 << 20);
    add(" iStart=%d iLength=%d", iStart, iLength);
    return commit(p);
}

int Prt_EndLabelAndPrint(int hPort, int iTotalNum, int iCopyNum, int iStep)
{
    Port *p = port(hPort);
    if (p == NULL || !p->inLabel)
        return -1;
    p->inLabel = 0;
    begin("Prt_EndLabelAndPrint");
    add(" iTotalNum=%d iCopyNum=%d iStep=%d", iTotalNum, iCopyNum, iStep);
    return commit(p);
}

int Get_StatusData(int hPort, unsigned char *buff, int iLength, int *iReadLength, int iTimeout)
{
    Port *p = port(hPort);
    char path[1040];
    FILE *f;
    size_t n;

    if (p == NULL || buff == NULL || iReadLength == NULL || iLength < 0)
        return -1;
    snprintf(path, sizeof path, "%s.status", p->path);
    f = fopen(path, "rb");
    if (f == NULL)
        return -1;
    n = fread(buff, 1, (size_t)iLength, f);
    fclose(f);
    *iReadLength = (int)n;
    begin("Get_StatusData");
    add(" iLength=%d iReadLength=%d iTimeout=%d", iLength, *iReadLength, iTimeout);
    return commit(p);
}

int Ctrl_DownLoadImage(int hPort, const char *cImageName, int iImageType, int iSaveMode, const char *cImageFileName, int iTimeout)
{
    Port *p = port(hPort);
    int width, height, i;

    if (p == NULL || cImageName == NULL || cImageFileName == NULL || read_bmp(cImageFileName, &width, &height) != 0)
        return -1;
    i = find_image(p, cImageName);
    if (i == MAX_IMAGES)
        return -1;
    if (i == p->imageCount)
        snprintf(p->images[p->imageCount++], sizeof p->images[0], "%s", cImageName);
    begin("Ctrl_DownLoadImage");
    text("cImageName", cImageName, 1 << 20);
    add(" iImageType=%d iSaveMode=%d", iImageType, iSaveMode);
    text("cImageFileName", cImageFileName, 1 << 20);
    add(" iTimeout=%d width=%d height=%d", iTimeout, width, height);
    return commit(p);
}
