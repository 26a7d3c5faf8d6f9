/*
 * Gathers the inputs of a manage request in one COM-visible object: EDCType and TransType as
 * integer indexes, eighty-five string fields and three nested objects, each behind a property that
 * stores values unchanged. The constructor gives the indexes -1, every string an empty value and
 * each nested field a new instance. ParseEDCType and ParseTransType turn a name into the index
 * form by searching tables in common. ConvertSigToPic works apart from the fields: it reads a
 * signature point file, renders it to an image file and returns 0 or -1.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// The fixed GUID is the identity COM clients create the class by. The AutoDual interface is
    /// generated from the public members, so adding, removing or reordering properties changes the
    /// layout early-bound clients rely on.
    /// </summary>
    [Guid("3e8a5d21-7c4b-4f90-8e16-b2d9a0c7f358")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class ManageRequest
    {
        /// <summary>
        /// Starts at -1. ParseEDCType yields values of this form, zero-based positions in
        /// common.slTender_x, but the property accepts any int without a range check.
        /// </summary>
        private int m_EDCType;
        /// <summary>
        /// Starts at -1. ParseTransType yields one-based positions in common.slManageTrans, so 0
        /// never comes from it, while the property itself accepts any int.
        /// </summary>
        private int m_transType;
        private string m_SigSavePath;
        /// <summary>
        /// VarName with VarValue, then VarName1 with VarValue1 through VarName4 with VarValue4,
        /// form five name/value pairs held as independent strings; nothing ties a value to its name
        /// or rejects a value without one.
        /// </summary>
        private string m_VarName;
        private string m_VarValue;
        private string m_VarName1;
        private string m_VarValue1;
        private string m_VarName2;
        private string m_VarValue2;
        private string m_VarName3;
        private string m_VarValue3;
        private string m_VarName4;
        private string m_VarValue4;
        private string m_Title;
        private string m_Button1;
        private string m_Button2;
        private string m_Button3;
        private string m_Button4;
        private string m_Timeout;
        private string m_DisplayMessage1;
        private string m_DisplayMessage2;
        private string m_TopDown;
        private string m_TaxLine;
        private string m_TotalLine;
        private string m_ImageName;
        private string m_ImageDescription;
        private string m_LineItemAction;
        private string m_ItemIndex;
        private string m_ImagePath;
        private string m_FileType;
        private string m_Upload;
        private string m_HRefNum;
        private string m_AccountNumber;
        private string m_EncryptionType;
        private string m_KeySlot;
        private string m_MinLength;
        private string m_MaxLength;
        private string m_NullPin;
        private string m_PinAlgorithm;
        private string m_MagneticSwipeEntryFlag;
        private string m_ManualEntryFlag;
        private string m_ContactlessEntryFlag;
        private string m_ScannerEntryFlag;
        private string m_ExpiryDatePrompt;
        private string m_EncryptionFlag;
        private string m_MinAccountLength;
        private string m_MaxAccountLength;
        private string m_InputType;
        private string m_DefaultValue;
        private string m_FileName;
        private string m_Amount;
        private string m_TagList;
        private string m_EMVTLVType;
        private string m_EMVData;
        private string m_SAFMode;
        private string m_StartDateTime;
        private string m_EndDateTime;
        private string m_DurationInDays;
        private string m_MaxNumber;
        private string m_TotalCeilingAmount;
        private string m_CeilingAmountPerCardType;
        private string m_HALOPerCardType;
        private string m_UploadMode;
        private string m_AutoUploadIntervalTime;
        private string m_DeleteSAFConfirmation;
        private string m_Text;
        /// <summary>
        /// Color and key fields exist only for Button1 to Button3, although Button1 to Button4 all
        /// have text fields.
        /// </summary>
        private string m_Button1Color;
        private string m_Button2Color;
        private string m_Button3Color;
        private string m_Button1Key;
        private string m_Button2Key;
        private string m_Button3Key;
        private string m_EnableHardKey;
        private string m_HardKeyList;
        private string m_SignatureBox;
        private string m_ContinuousScreen;
        private string m_BarcodeType;
        private string m_BarcodeData;
        private string m_InputTextTitle;
        private string m_ShowInputText;
        private string m_MifareCommand;
        private string m_BlockNo;
        private string m_BlockValue;
        private string m_SessionKeyType;
        private string m_MasterKeySlot;
        private string m_KCV;
        private string m_SessionKey;
        /// <summary>
        /// Unlike the strings, these three start as new instances from the constructor, so callers
        /// can set their members without creating them first.
        /// </summary>
        private CustomMACInfo m_CustomMACInfo;
        private GoogleSmartTap m_GoogleSmartTap;
        private GoogleSmartTapPushService m_GoogleSmartTapPushService;

        public int TransType
        {
            get
            {
                return this.m_transType;
            }
            set
            {
                this.m_transType = value;
            }
        }

        public int EDCType
        {
            get
            {
                return this.m_EDCType;
            }
            set
            {
                this.m_EDCType = value;
            }
        }

        public string SigSavePath
        {
            get
            {
                return this.m_SigSavePath;
            }
            set
            {
                this.m_SigSavePath = value;
            }
        }

        public string VarName
        {
            get { return this.m_VarName; }
            set { this.m_VarName = value; }
        }

        public string VarValue
        {
            get { return this.m_VarValue; }
            set { this.m_VarValue = value; }
        }

        public string VarName1
        {
            get { return this.m_VarName1; }
            set { this.m_VarName1 = value; }
        }

        public string VarValue1
        {
            get { return this.m_VarValue1; }
            set { this.m_VarValue1 = value; }
        }

        public string VarName2
        {
            get { return this.m_VarName2; }
            set { this.m_VarName2 = value; }
        }

        public string VarValue2
        {
            get { return this.m_VarValue2; }
            set { this.m_VarValue2 = value; }
        }

        public string VarName3
        {
            get { return this.m_VarName3; }
            set { this.m_VarName3 = value; }
        }

        public string VarValue3
        {
            get { return this.m_VarValue3; }
            set { this.m_VarValue3 = value; }
        }

        public string VarName4
        {
            get { return this.m_VarName4; }
            set { this.m_VarName4 = value; }
        }

        public string VarValue4
        {
            get { return this.m_VarValue4; }
            set { this.m_VarValue4 = value; }
        }

        public string Title
        {
            get { return this.m_Title; }
            set { this.m_Title = value; }
        }

        public string Button1
        {
            get { return this.m_Button1; }
            set { this.m_Button1 = value; }
        }

        public string Button2
        {
            get { return this.m_Button2; }
            set { this.m_Button2 = value; }
        }

        public string Button3
        {
            get { return this.m_Button3; }
            set { this.m_Button3 = value; }
        }

        public string Button4
        {
            get { return this.m_Button4; }
            set { this.m_Button4 = value; }
        }

        /// <summary>
        /// Held as text; no number conversion or range check happens when it is set.
        /// </summary>
        public string Timeout
        {
            get { return this.m_Timeout; }
            set { this.m_Timeout = value; }
        }

        public string DisplayMessage1
        {
            get { return this.m_DisplayMessage1; }
            set { this.m_DisplayMessage1 = value; }
        }

        public string DisplayMessage2
        {
            get { return this.m_DisplayMessage2; }
            set { this.m_DisplayMessage2 = value; }
        }

        public string TopDown
        {
            get { return this.m_TopDown; }
            set { this.m_TopDown = value; }
        }

        public string TaxLine
        {
            get { return this.m_TaxLine; }
            set { this.m_TaxLine = value; }
        }

        public string TotalLine
        {
            get { return this.m_TotalLine; }
            set { this.m_TotalLine = value; }
        }

        public string ImageName
        {
            get { return this.m_ImageName; }
            set { this.m_ImageName = value; }
        }

        public string ImageDescription
        {
            get { return this.m_ImageDescription; }
            set { this.m_ImageDescription = value; }
        }

        public string LineItemAction
        {
            get { return this.m_LineItemAction; }
            set { this.m_LineItemAction = value; }
        }

        public string ItemIndex
        {
            get { return this.m_ItemIndex; }
            set { this.m_ItemIndex = value; }
        }

        /// <summary>
        /// Only the path string is stored; no file is opened or checked when it is set.
        /// </summary>
        public string ImagePath
        {
            get { return this.m_ImagePath; }
            set { this.m_ImagePath = value; }
        }

        public string FileType
        {
            get { return this.m_FileType; }
            set { this.m_FileType = value; }
        }

        public string Upload
        {
            get { return this.m_Upload; }
            set { this.m_Upload = value; }
        }

        public string HRefNum
        {
            get { return this.m_HRefNum; }
            set { this.m_HRefNum = value; }
        }

        public string AccountNumber
        {
            get { return this.m_AccountNumber; }
            set { this.m_AccountNumber = value; }
        }

        public string EncryptionType
        {
            get { return this.m_EncryptionType; }
            set { this.m_EncryptionType = value; }
        }

        public string KeySlot
        {
            get { return this.m_KeySlot; }
            set { this.m_KeySlot = value; }
        }

        /// <summary>
        /// MinLength and MaxLength are kept as strings and never compared here, so a minimum larger
        /// than the maximum is stored as given; the same holds for MinAccountLength and
        /// MaxAccountLength.
        /// </summary>
        public string MinLength
        {
            get { return this.m_MinLength; }
            set { this.m_MinLength = value; }
        }

        public string MaxLength
        {
            get { return this.m_MaxLength; }
            set { this.m_MaxLength = value; }
        }

        public string NullPin
        {
            get { return this.m_NullPin; }
            set { this.m_NullPin = value; }
        }

        public string PinAlgorithm
        {
            get { return this.m_PinAlgorithm; }
            set { this.m_PinAlgorithm = value; }
        }

        public string MagneticSwipeEntryFlag
        {
            get { return this.m_MagneticSwipeEntryFlag; }
            set { this.m_MagneticSwipeEntryFlag = value; }
        }

        public string ManualEntryFlag
        {
            get { return this.m_ManualEntryFlag; }
            set { this.m_ManualEntryFlag = value; }
        }

        public string ContactlessEntryFlag
        {
            get { return this.m_ContactlessEntryFlag; }
            set { this.m_ContactlessEntryFlag = value; }
        }

        public string ScannerEntryFlag
        {
            get { return this.m_ScannerEntryFlag; }
            set { this.m_ScannerEntryFlag = value; }
        }

        public string ExpiryDatePrompt
        {
            get { return this.m_ExpiryDatePrompt; }
            set { this.m_ExpiryDatePrompt = value; }
        }

        public string EncryptionFlag
        {
            get { return this.m_EncryptionFlag; }
            set { this.m_EncryptionFlag = value; }
        }

        public string MinAccountLength
        {
            get { return this.m_MinAccountLength; }
            set { this.m_MinAccountLength = value; }
        }

        public string MaxAccountLength
        {
            get { return this.m_MaxAccountLength; }
            set { this.m_MaxAccountLength = value; }
        }

        public string InputType
        {
            get { return this.m_InputType; }
            set { this.m_InputType = value; }
        }

        public string DefaultValue
        {
            get { return this.m_DefaultValue; }
            set { this.m_DefaultValue = value; }
        }

        public string FileName
        {
            get { return this.m_FileName; }
            set { this.m_FileName = value; }
        }

        /// <summary>
        /// Kept as text, so whatever format the caller supplies, with or without a decimal point,
        /// is held unchanged.
        /// </summary>
        public string Amount
        {
            get { return this.m_Amount; }
            set { this.m_Amount = value; }
        }

        public string TagList
        {
            get { return this.m_TagList; }
            set { this.m_TagList = value; }
        }

        public string EMVTLVType
        {
            get { return this.m_EMVTLVType; }
            set { this.m_EMVTLVType = value; }
        }

        /// <summary>
        /// Raw text; it is neither checked against EMVTLVType nor decoded here.
        /// </summary>
        public string EMVData
        {
            get { return this.m_EMVData; }
            set { this.m_EMVData = value; }
        }

        public string SAFMode
        {
            get { return this.m_SAFMode; }
            set { this.m_SAFMode = value; }
        }

        /// <summary>
        /// StartDateTime, EndDateTime and DurationInDays are independent strings; nothing checks
        /// that they agree or that the end follows the start.
        /// </summary>
        public string StartDateTime
        {
            get { return this.m_StartDateTime; }
            set { this.m_StartDateTime = value; }
        }

        public string EndDateTime
        {
            get { return this.m_EndDateTime; }
            set { this.m_EndDateTime = value; }
        }

        public string DurationInDays
        {
            get { return this.m_DurationInDays; }
            set { this.m_DurationInDays = value; }
        }

        public string MaxNumber
        {
            get { return this.m_MaxNumber; }
            set { this.m_MaxNumber = value; }
        }

        public string TotalCeilingAmount
        {
            get { return this.m_TotalCeilingAmount; }
            set { this.m_TotalCeilingAmount = value; }
        }

        public string CeilingAmountPerCardType
        {
            get { return this.m_CeilingAmountPerCardType; }
            set { this.m_CeilingAmountPerCardType = value; }
        }

        public string HALOPerCardType
        {
            get { return this.m_HALOPerCardType; }
            set { this.m_HALOPerCardType = value; }
        }

        public string UploadMode
        {
            get { return this.m_UploadMode; }
            set { this.m_UploadMode = value; }
        }

        public string AutoUploadIntervalTime
        {
            get { return this.m_AutoUploadIntervalTime; }
            set { this.m_AutoUploadIntervalTime = value; }
        }

        public string DeleteSAFConfirmation
        {
            get { return this.m_DeleteSAFConfirmation; }
            set { this.m_DeleteSAFConfirmation = value; }
        }

        public string Text
        {
            get { return this.m_Text; }
            set { this.m_Text = value; }
        }

        public string Button1Color
        {
            get { return this.m_Button1Color; }
            set { this.m_Button1Color = value; }
        }

        public string Button2Color
        {
            get { return this.m_Button2Color; }
            set { this.m_Button2Color = value; }
        }

        public string Button3Color
        {
            get { return this.m_Button3Color; }
            set { this.m_Button3Color = value; }
        }

        public string Button1Key
        {
            get { return this.m_Button1Key; }
            set { this.m_Button1Key = value; }
        }

        public string Button2Key
        {
            get { return this.m_Button2Key; }
            set { this.m_Button2Key = value; }
        }

        public string Button3Key
        {
            get { return this.m_Button3Key; }
            set { this.m_Button3Key = value; }
        }

        public string EnableHardKey
        {
            get { return this.m_EnableHardKey; }
            set { this.m_EnableHardKey = value; }
        }

        /// <summary>
        /// One string; the class does not split it into separate keys.
        /// </summary>
        public string HardKeyList
        {
            get { return this.m_HardKeyList; }
            set { this.m_HardKeyList = value; }
        }

        public string SignatureBox
        {
            get { return this.m_SignatureBox; }
            set { this.m_SignatureBox = value; }
        }

        public string ContinuousScreen
        {
            get { return this.m_ContinuousScreen; }
            set { this.m_ContinuousScreen = value; }
        }

        public string BarcodeType
        {
            get { return this.m_BarcodeType; }
            set { this.m_BarcodeType = value; }
        }

        public string BarcodeData
        {
            get { return this.m_BarcodeData; }
            set { this.m_BarcodeData = value; }
        }

        public string InputTextTitle
        {
            get { return this.m_InputTextTitle; }
            set { this.m_InputTextTitle = value; }
        }

        public string ShowInputText
        {
            get { return this.m_ShowInputText; }
            set { this.m_ShowInputText = value; }
        }

        /// <summary>
        /// MIFARECARD: 0 reads the block, 1 writes BlockValue into it.
        /// </summary>
        public string MifareCommand
        {
            get { return this.m_MifareCommand; }
            set { this.m_MifareCommand = value; }
        }

        /// <summary>
        /// Kept as text; the block number is not parsed or range-checked here.
        /// </summary>
        public string BlockNo
        {
            get { return this.m_BlockNo; }
            set { this.m_BlockNo = value; }
        }

        public string BlockValue
        {
            get { return this.m_BlockValue; }
            set { this.m_BlockValue = value; }
        }

        /// <summary>
        /// SESSIONKEYINJECTION: the key (TPK, TAK or TDK), put into KeySlot, encrypted under the master key of MasterKeySlot, with its check value KCV.
        /// </summary>
        public string SessionKeyType
        {
            get { return this.m_SessionKeyType; }
            set { this.m_SessionKeyType = value; }
        }

        public string MasterKeySlot
        {
            get { return this.m_MasterKeySlot; }
            set { this.m_MasterKeySlot = value; }
        }

        public string KCV
        {
            get { return this.m_KCV; }
            set { this.m_KCV = value; }
        }

        public string SessionKey
        {
            get { return this.m_SessionKey; }
            set { this.m_SessionKey = value; }
        }

        /// <summary>
        /// MACCALCULATION: the data to MAC and the key.
        /// </summary>
        public CustomMACInfo CustomMACInfo
        {
            get { return this.m_CustomMACInfo; }
            // The setter accepts null as well, replacing the instance the constructor created, so
            // later reads then return null.
            set { this.m_CustomMACInfo = value; }
        }

        /// <summary>
        /// VASSETMERCHANTPARAMETERS: the merchant parameters.
        /// </summary>
        public GoogleSmartTap GoogleSmartTap
        {
            get { return this.m_GoogleSmartTap; }
            set { this.m_GoogleSmartTap = value; }
        }

        /// <summary>
        /// VASPUSHDATA: the services pushed.
        /// </summary>
        public GoogleSmartTapPushService GoogleSmartTapPushService
        {
            get { return this.m_GoogleSmartTapPushService; }
            set { this.m_GoogleSmartTapPushService = value; }
        }

        /// <summary>
        /// Sets the two indexes to -1 and all eighty-five strings to empty before creating the
        /// nested objects; a string field left out of this list would start as null, unlike every
        /// other one.
        /// </summary>
        public ManageRequest()
        {
            this.m_EDCType = -1;
            this.m_transType = -1;
            this.m_SigSavePath = "";
            this.m_VarName = "";
            this.m_VarValue = "";
            this.m_VarName1 = "";
            this.m_VarValue1 = "";
            this.m_VarName2 = "";
            this.m_VarValue2 = "";
            this.m_VarName3 = "";
            this.m_VarValue3 = "";
            this.m_VarName4 = "";
            this.m_VarValue4 = "";
            this.m_Title = "";
            this.m_Button1 = "";
            this.m_Button2 = "";
            this.m_Button3 = "";
            this.m_Button4 = "";
            this.m_Timeout = "";
            this.m_DisplayMessage1 = "";
            this.m_DisplayMessage2 = "";
            this.m_TopDown = "";
            this.m_TaxLine = "";
            this.m_TotalLine = "";
            this.m_ImageName = "";
            this.m_ImageDescription = "";
            this.m_LineItemAction = "";
            this.m_ItemIndex = "";
            this.m_ImagePath = "";
            this.m_FileType = "";
            this.m_Upload = "";
            this.m_HRefNum = "";
            this.m_AccountNumber = "";
            this.m_EncryptionType = "";
            this.m_KeySlot = "";
            this.m_MinLength = "";
            this.m_MaxLength = "";
            this.m_NullPin = "";
            this.m_PinAlgorithm = "";
            this.m_MagneticSwipeEntryFlag = "";
            this.m_ManualEntryFlag = "";
            this.m_ContactlessEntryFlag = "";
            this.m_ScannerEntryFlag = "";
            this.m_ExpiryDatePrompt = "";
            this.m_EncryptionFlag = "";
            this.m_MinAccountLength = "";
            this.m_MaxAccountLength = "";
            this.m_InputType = "";
            this.m_DefaultValue = "";
            this.m_FileName = "";
            this.m_Amount = "";
            this.m_TagList = "";
            this.m_EMVTLVType = "";
            this.m_EMVData = "";
            this.m_SAFMode = "";
            this.m_StartDateTime = "";
            this.m_EndDateTime = "";
            this.m_DurationInDays = "";
            this.m_MaxNumber = "";
            this.m_TotalCeilingAmount = "";
            this.m_CeilingAmountPerCardType = "";
            this.m_HALOPerCardType = "";
            this.m_UploadMode = "";
            this.m_AutoUploadIntervalTime = "";
            this.m_DeleteSAFConfirmation = "";
            this.m_Text = "";
            this.m_Button1Color = "";
            this.m_Button2Color = "";
            this.m_Button3Color = "";
            this.m_Button1Key = "";
            this.m_Button2Key = "";
            this.m_Button3Key = "";
            this.m_EnableHardKey = "";
            this.m_HardKeyList = "";
            this.m_SignatureBox = "";
            this.m_ContinuousScreen = "";
            this.m_BarcodeType = "";
            this.m_BarcodeData = "";
            this.m_InputTextTitle = "";
            this.m_ShowInputText = "";
            this.m_MifareCommand = "";
            this.m_BlockNo = "";
            this.m_BlockValue = "";
            this.m_SessionKeyType = "";
            this.m_MasterKeySlot = "";
            this.m_KCV = "";
            this.m_SessionKey = "";
            // Each request gets its own nested instances, so two requests share one only if a
            // caller assigns the same object to both.
            this.m_CustomMACInfo = new CustomMACInfo();
            this.m_GoogleSmartTap = new GoogleSmartTap();
            this.m_GoogleSmartTapPushService = new GoogleSmartTapPushService();
        }

        /// <summary>
        /// Searches common.slTender_x, a different table from the common.slTender that BatchRequest
        /// uses, and returns the zero-based position of the first entry equal to type once both are
        /// trimmed. The comparison is case-sensitive, -1 means no match, and a null type throws on
        /// Trim.
        /// </summary>
        public int ParseEDCType(string type)
        {
            for (int index = 0; index < common.slTender_x.Length; ++index)
            {
                if (type.Trim() == common.slTender_x[index].Trim())
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Returns the position in common.slManageTrans plus one, so the first entry maps to 1 and
        /// the third to 3. Trimming, case and null behave as in ParseEDCType, and -1 means no
        /// match.
        /// </summary>
        public int ParseTransType(string type)
        {
            for (int index = 0; index < common.slManageTrans.Length; ++index)
            {
                if (type.Trim() == common.slManageTrans[index].Trim())
                    return index + 1;
            }
            return -1;
        }

        /// <summary>
        /// Draw the signature points of sigFile ("x,y^x,y^...^~", "0,65535" lifts the pen) into outFile, as an image of format (png, bmp, jpg, gif).
        /// </summary>
        public int ConvertSigToPic(string sigFile, string format, string outFile)
        {
            // Every failure, from a missing sigFile or a null format to a non-numeric coordinate
            // or a failed save, ends in the catch below and is reported as -1, not thrown.
            try
            {
                // Splitting on '^' leaves the closing "~" as its own last piece; having no comma,
                // it becomes a pen-up entry. An empty file gives one empty piece, which is handled
                // the same way.
                string[] points = File.ReadAllText(sigFile).Split('^');
                // Width and height start at 1, so a file with no usable points still produces a
                // valid 1 by 1 white image, because a Bitmap must have a positive size.
                int width = 1, height = 1;
                // xy and penUp run parallel to points: entry i of each describes piece i, and a
                // pen-up entry keeps xy at (0,0), which is never used for drawing.
                Point[] xy = new Point[points.Length];
                bool[] penUp = new bool[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    string[] p = points[i].Trim().Split(',');
                    // Any piece that does not split into exactly two parts, or whose y text is
                    // "65535", counts as a pen lift. So "0,65535" lifts the pen, as would any x
                    // with that y, and a three-part piece is skipped rather than rejected.
                    if (p.Length != 2 || p[1] == "65535")
                    {
                        penUp[i] = true;
                        continue;
                    }
                    // int.Parse throws on non-numeric text such as "a,5", which sends control to
                    // the catch. A negative coordinate parses but cannot enlarge the image, so
                    // lines reaching it are cut at the edge.
                    xy[i] = new Point(int.Parse(p[0]), int.Parse(p[1]));
                    // The size is one more than the largest coordinate, so a point at x=99 fits a
                    // 100-pixel width; points (10,20) and (99,5) give a 100 by 21 bitmap.
                    width = Math.Max(width, xy[i].X + 1);
                    height = Math.Max(height, xy[i].Y + 1);
                }
                // PNG is the default: "png", an empty string or any unrecognised format all give
                // PNG, and outFile's extension plays no part in the choice.
                ImageFormat imageFormat = ImageFormat.Png;
                // Trimming and lowering first make "JPG ", "Jpeg" and "jpg" reach the same case.
                switch (format.Trim().ToLower())
                {
                    case "bmp": imageFormat = ImageFormat.Bmp; break;
                    case "jpg":
                    case "jpeg": imageFormat = ImageFormat.Jpeg; break;
                    case "gif": imageFormat = ImageFormat.Gif; break;
                }
                // The three using blocks dispose the pen, graphics and bitmap in reverse order
                // when the block ends, including when Save throws.
                using (Bitmap bitmap = new Bitmap(width, height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(Color.Black, 2))
                {
                    // A new Bitmap starts transparent, so the canvas is filled white before any
                    // line goes on it.
                    graphics.Clear(Color.White);
                    // The loop starts at 1 because each segment joins piece i-1 to piece i, and a
                    // segment is drawn only when both ends are real points. So pieces "1,1",
                    // "5,5", "0,65535", "9,9" draw one line from (1,1) to (5,5), and (9,9) stays
                    // undrawn, as does any point sitting alone between two lifts.
                    for (int i = 1; i < points.Length; i++)
                    {
                        if (!penUp[i] && !penUp[i - 1])
                        {
                            // Segments are 2 pixels wide in black; single points are never drawn
                            // as dots.
                            graphics.DrawLine(pen, xy[i - 1], xy[i]);
                        }
                    }
                    // A path that cannot be written makes Save throw, which the catch turns into
                    // -1.
                    bitmap.Save(outFile, imageFormat);
                }
                // 0 only says the image was saved; a file of nothing but pen-up pieces also
                // returns 0, with a blank 1 by 1 image.
                return 0;
            }
            catch (Exception)
            {
                // Every exception type ends here and its detail is dropped, so the caller learns
                // only that something failed.
                return -1;
            }
        }
    }
}
