/*
 * Holds the POS client's log settings and several COM-visible result and detail records.
 * LogManagement keeps the log options in memory with defaults set by its constructor. saveFile
 * copies those options into an INI section through NIniFile, and verifyPath checks a directory by
 * creating and deleting a probe file in it. BatchResponse, LineItemDetail, TaxDetail and
 * CommercialCard only store values: each property reads or writes its own field, with no parsing
 * or validation. CommercialCard and LineItemDetail hold arrays of TaxDetail, CommercialCard also
 * holds an array of LineItemDetail, and BatchResponse starts with its own TORResponseInfo and
 * MultiMerchant instances.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Ports;
using System.Windows;


namespace POSLink
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable class identity, and AutoDual exposes every public
    /// member through a generated dual interface. Because that interface follows member order,
    /// reordering or removing public members changes the interface that existing COM callers bind
    /// to.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("E5D4C81A-C788-4a68-8585-5E6B8E53BEEC")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class LogManagement
    {
        /// <summary>
        /// Starts true in the constructor, so logging is switched on unless a caller turns it off.
        /// </summary>
        private bool m_LogSwitchMode;
        private string m_LogFilePath;
        private FileStream m_LogFileStream;
        private int m_LogDays;

        /// <summary>
        /// m_ModeFlag and m_DaysFlag change from 0 to 1 only when the LogSwitchMode or LogDays
        /// setter runs, so they record that a caller assigned the value rather than keeping the
        /// default. m_FileFlag is set to 0 and nothing in this class changes it.
        /// </summary>
        private int m_ModeFlag;
        private int m_DaysFlag;
        private int m_FileFlag;

        private int m_LogLevel;
        string startDays;
        string endDays;

        private string m_FileName;

        private string m_ClientID;

        /// <summary>
        /// Defaults: file path "POSLog.txt", 30 days, switch on, level 1, empty file name and all
        /// flags 0. m_ClientID is not assigned here, so it stays null until the ClientID setter
        /// runs.
        /// </summary>
        public LogManagement()
        {
            m_LogFilePath = "POSLog.txt";
            m_LogDays = 30;
            m_LogSwitchMode = true;
            m_FileFlag = 0;
            m_DaysFlag = 0;
            m_ModeFlag = 0;
            m_LogLevel = 1;
            m_FileName = "";
        }

        public bool LogSwitchMode
        {
            // Marshals the bool across the COM boundary as a single byte, where zero is false and
            // anything else is true, instead of the default boolean representation. The getter and
            // setter must use the same marshaling so both directions agree.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_LogSwitchMode;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_LogSwitchMode = value;
                m_ModeFlag = 1;
            }
        }

        /// <summary>
        /// Any int is accepted. Unlike LogSwitchMode and LogDays, this setter raises no flag.
        /// </summary>
        public int LogLevel
        {
            get
            {
                return (m_LogLevel);
            }
            set
            {
                m_LogLevel = value;
            }
        }

        /// <summary>
        /// Stored exactly as given. The setter neither calls verifyPath nor sets m_FileFlag, so a
        /// bad path is not detected when it is assigned.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                return (m_LogFilePath);
            }
            set
            {
                m_LogFilePath = value;
            }
        }
        /// <summary>
        /// Starts as an empty string, not null, so saveFile writes an empty LOGFILENAME value when
        /// no name was assigned.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }
        /// <summary>
        /// Kept in memory only: saveFile does not write it.
        /// </summary>
        public string ClientID
        {
            get
            {
                return m_ClientID;
            }
            set
            {
                m_ClientID = value;
            }
        }
        /// <summary>
        /// No range check is made, so zero or a negative count is stored as given. Assigning any
        /// value, even 30, sets m_DaysFlag to 1.
        /// </summary>
        public int LogDays
        {
            get
            {
                return (m_LogDays);
            }
            set
            {
                m_LogDays = value;
                m_DaysFlag = 1;
            }
        }

        /// <summary>
        /// Writes the current in-memory settings to section LOGSETTING of "LogSetting.ini", one key
        /// per setting, in the order switch, level, days, file name, path. ClientID and the flag
        /// fields are not written. No exception is caught here, so a failure inside NIniFile
        /// reaches the caller.
        /// </summary>
        public void saveFile()
        {
            string strSetPath = "LogSetting.ini";
            string strSection = "LOGSETTING";
            string strKey;
            NIniFile csIni;

            // The section must be set before any Write call, because the writes that follow pass
            // only a key and a value.
            csIni = new NIniFile(strSetPath);
            csIni.Section = strSection;

            // The bool is written as 1 or 0, so for example a switched-off log produces
            // LOGSWITCH=0.
            csIni.Write("LOGSWITCH", m_LogSwitchMode ? 1 : 0);

            strKey = "LOGLEVEL";
            csIni.Write(strKey, this.m_LogLevel);

            strKey = "LOGDAYS";
            csIni.Write(strKey, this.m_LogDays);

            // The name and path go out as strings exactly as stored. A null path assigned through
            // LogFilePath reaches NIniFile as null.
            strKey = "LOGFILENAME";
            csIni.Write(strKey, this.m_FileName);

            strKey = "LOGFILEPATH";
            csIni.Write(strKey, this.m_LogFilePath);

        }

        /// <summary>
        /// Returns 0 when the path is empty or names an existing directory where a file can be
        /// created and deleted, and -1 otherwise. No exception leaves this method, because each
        /// filesystem step is wrapped in a catch that turns the failure into -1.
        /// </summary>
        private int verifyPath(string path)
        {
            FileInfo file;
            DirectoryInfo dirInfo = null;

            // An empty string counts as success before any filesystem access. A null path does not
            // match this check and fails at the EndsWith call that follows.
            if (path == "")
            {
                return 0;
            }

            // A bare drive such as "C:" means the current directory on that drive, so a backslash
            // is added to make it the drive root "C:\" before the directory and probe paths are
            // built.
            if (path.EndsWith(":"))
            {
                path = path + "\\";
            }

            // The DirectoryInfo constructor can throw for malformed paths, for example invalid
            // characters or an over-long name. Any such exception is reported as -1.
            try
            {
                dirInfo = new DirectoryInfo(path);
            }
            catch (System.Exception)
            {
                return -1;
            }

            // A well-formed path that does not exist also fails with -1.
            if (dirInfo.Exists == false)
            {
                return -1;
            }

            // Existence alone does not prove write access, so the code creates a real file and
            // then deletes it. Close must run before Delete, because the open handle would block
            // the delete.
            try
            {
                // Guid format "N" gives 32 hex digits with no hyphens, for example D:\ plus a
                // 32-character name. That makes a clash with an existing file in the directory
                // practically impossible.
                file = new FileInfo(Path.Combine(path, Guid.NewGuid().ToString("N")));
                file.Create().Close();
                file.Delete();
            }
            catch (System.Exception)
            {
                // A failure in Create, Close or Delete all return -1. When only Delete fails, the
                // probe file created just before stays in the directory.
                return -1;
            }

            return 0;
        }
    }
    /// <summary>
    /// Carries the fields of a batch reply as plain strings, with two nested objects. Its Guid and
    /// AutoDual attribute make it visible to COM in the same way as LogManagement.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("bb8b0a8a-6cf0-4e31-a7ca-5e84a015a553")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class BatchResponse
    {
        /// <summary>
        /// None of the string fields is assigned in the constructor, so each one reads as null
        /// until a setter runs. Callers must treat null as "not provided".
        /// </summary>
        private string m_ResultCode;
        private string m_ResultTxt;
        /// <summary>
        /// Counts and amounts come in pairs per tender type and are kept as text. Nothing here
        /// parses or checks them, so for example "3" and "12.50" stay exactly as the setter
        /// received them.
        /// </summary>
        private string m_CreditCount;
        private string m_CreditAmount;
        private string m_DebitCount;
        private string m_DebitAmount;
        private string m_EBTCount;
        private string m_EBTAmount;
        private string m_GiftCount;
        private string m_GiftAmount;
        private string m_LoyaltyCount;
        private string m_LoyaltyAmount;
        private string m_CashCount;
        private string m_CashAmount;
        private string m_CHECKCount;
        private string m_CHECKAmount;

        /// <summary>
        /// Stored as text in whatever format the setter receives.
        /// </summary>
        private string m_Timestamp;

        private string m_TID;
        private string m_MID;
        private string m_HostTraceNum;
        private string m_BatchNum;
        private string m_AuthCode;
        private string m_HostCode;
        private string m_HostResponse;
        private string m_Message;
        /// <summary>
        /// A free-form text field, stored without interpretation.
        /// </summary>
        private string m_ExtData;
        
        /// <summary>
        /// The SAF counters and totals follow the same text-only rule as the tender totals. Failed
        /// items use SAFFailedTotal for the amount, while the uploaded and overall groups use an
        /// Amount field.
        /// </summary>
        private string m_SAFUploadedCount;
        private string m_SAFUploadedAmount;
        private string m_SAFFailedCount;
        private string m_SAFFailedTotal;
        private string m_SAFDeletedCount;
        private string m_SAFTotalCount;
        private string m_SAFTotalAmount;

        /// <summary>
        /// Failure count and reference number are two separate strings. Nothing here checks that
        /// the count matches the references given.
        /// </summary>
        private string m_BatchFailedCount;
        private string m_BatchFailedRefNum;

        /// <summary>
        /// The two nested objects are created in the constructor, so a new BatchResponse never
        /// returns null for them unless a caller assigns null.
        /// </summary>
        private TORResponseInfo m_TORResponseInfo;

        private MultiMerchant m_MultiMerchant;
        /// <summary>
        /// Only the two nested objects are created here. Every string property stays null.
        /// </summary>
        public BatchResponse()
        {
            m_TORResponseInfo = new TORResponseInfo();
            m_MultiMerchant = new MultiMerchant();
        }

        public string ResultCode
        {
            get
            {
                return m_ResultCode;
            }
            set
            {
                m_ResultCode = value;

            }
        }

        public string ResultTxt
        {
            get
            {
                return m_ResultTxt;
            }
            set
            {
                m_ResultTxt = value;

            }
        }

        public string CreditCount
        {
            get
            {
                return m_CreditCount;
            }
            set
            {
                m_CreditCount = value;

            }
        }

        public string CreditAmount
        {
            get
            {
                return m_CreditAmount;
            }
            set
            {
                m_CreditAmount = value;

            }
        }

        public string DebitCount
        {
            get
            {
                return m_DebitCount;
            }
            set
            {
                m_DebitCount = value;

            }
        }

        public string DebitAmount
        {
            get
            {
                return m_DebitAmount;
            }
            set
            {
                m_DebitAmount = value;

            }
        }

        public string EBTCount
        {
            get
            {
                return m_EBTCount;
            }
            set
            {
                m_EBTCount = value;

            }
        }

        public string EBTAmount
        {
            get
            {
                return m_EBTAmount;
            }
            set
            {
                m_EBTAmount = value;

            }
        }

        public string GiftCount
        {
            get
            {
                return m_GiftCount;
            }
            set
            {
                m_GiftCount = value;

            }
        }

        public string GiftAmount
        {
            get
            {
                return m_GiftAmount;
            }
            set
            {
                m_GiftAmount = value;

            }
        }

        public string LoyaltyCount
        {
            get
            {
                return m_LoyaltyCount;
            }
            set
            {
                m_LoyaltyCount = value;

            }
        }

        public string LoyaltyAmount
        {
            get
            {
                return m_LoyaltyAmount;
            }
            set
            {
                m_LoyaltyAmount = value;

            }
        }

        public string CashCount
        {
            get
            {
                return m_CashCount;
            }
            set
            {
                m_CashCount = value;

            }
        }

        public string CashAmount
        {
            get
            {
                return m_CashAmount;
            }
            set
            {
                m_CashAmount = value;

            }
        }

        public string CHECKCount
        {
            get
            {
                return m_CHECKCount;
            }
            set
            {
                m_CHECKCount = value;

            }
        }

        public string CHECKAmount
        {
            get
            {
                return m_CHECKAmount;
            }
            set
            {
                m_CHECKAmount = value;

            }
        }

        public string Timestamp
        {
            get
            {
                return m_Timestamp;
            }
            set
            {
                m_Timestamp = value;
            }
        }

        public string TID
        {
            get
            {
                return m_TID;
            }
            set
            {
                m_TID = value;
            }
        }

        public string MID
        {
            get
            {
                return m_MID;
            }
            set
            {
                m_MID = value;
            }
        }

        public string HostTraceNum
        {
            get
            {
                return m_HostTraceNum;
            }
            set
            {
                m_HostTraceNum = value;
            }
        }

        public string BatchNum
        {
            get
            {
                return m_BatchNum;
            }
            set
            {
                m_BatchNum = value;
            }
        }

        public string AuthCode
        {
            get
            {
                return m_AuthCode;
            }
            set
            {
                m_AuthCode = value;
            }
        }

        public string HostCode
        {
            get
            {
                return m_HostCode;
            }
            set
            {
                m_HostCode = value;
            }
        }

        public string HostResponse
        {
            get
            {
                return m_HostResponse;
            }
            set
            {
                m_HostResponse = value;
            }
        }

        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
            }
        }

        public string ExtData
        {
            get
            {
                return m_ExtData;
            }
            set
            {
                m_ExtData = value;
            }
        }

        public string SAFUploadedCount
        {
            get
            {
                return m_SAFUploadedCount;
            }
            set
            {
                m_SAFUploadedCount = value;
            }
        }
        public string SAFUploadedAmount
        {
            get
            {
                return m_SAFUploadedAmount;
            }
            set
            {
                m_SAFUploadedAmount = value;
            }
        }

        public string SAFFailedCount
        {
            get
            {
                return m_SAFFailedCount;
            }
            set
            {
                m_SAFFailedCount = value;
            }
        }
        public string SAFFailedTotal
        {
            get
            {
                return m_SAFFailedTotal;
            }
            set
            {
                m_SAFFailedTotal = value;
            }
        }
        public string SAFTotalCount
        {
            get
            {
                return m_SAFTotalCount;
            }
            set
            {
                m_SAFTotalCount = value;
            }
        }

        public string SAFTotalAmount
        {
            get
            {
                return m_SAFTotalAmount;
            }
            set
            {
                m_SAFTotalAmount = value;
            }
        }

        public string SAFDeletedCount
        {
            get
            {
                return m_SAFDeletedCount;
            }
            set
            {
                m_SAFDeletedCount = value;
            }
        }

        public string BatchFailedRefNum
        {
            get
            {
                return m_BatchFailedRefNum;
            }
            set
            {
                m_BatchFailedRefNum = value;
            }
        }
        public string BatchFailedCount
        {
            get
            {
                return m_BatchFailedCount;
            }
            set
            {
                m_BatchFailedCount = value;
            }
        }

        /// <summary>
        /// The getter returns the instance held in this response, so changes made through it change
        /// this response directly. The setter replaces that instance and accepts null.
        /// </summary>
        public TORResponseInfo TORResponseInfo
        {
            get
            {
                return m_TORResponseInfo;
            }
            set
            {
                m_TORResponseInfo = value;
            }
        }

        /// <summary>
        /// Same sharing rule as TORResponseInfo: the stored reference is returned and replaced as
        /// is.
        /// </summary>
        public MultiMerchant MultiMerchant
        {
            get
            {
                return m_MultiMerchant;
            }
            set
            {
                m_MultiMerchant = value;
            }
        }

    }
    /// <summary>
    /// One line item with its own optional tax breakdown. Every string field starts empty, not
    /// null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.GuidAttribute("852e153e-f507-4d7a-bf33-0a39fd364dab")]
    public class LineItemDetail
    {
        private string m_ItemSequenceNumber;
        private string m_ProductCode;
        private string m_ItemCommodityCode;
        private string m_ItemDescription;
        private string m_ItemQuantity;
        private string m_ItemMeasurementUnit;
        private string m_ItemUnitPrice;
        private string m_ItemDiscountAmount;
        private string m_ItemDiscountRate;
        /// <summary>
        /// Starts null rather than as an empty array, so readers must check for null before
        /// iterating.
        /// </summary>
        private TaxDetail[] m_TaxDetails;
        private string m_LineItemTotal;

        /// <summary>
        /// One shared empty-string literal fills every string field. Only the tax array is left
        /// null.
        /// </summary>
        public LineItemDetail()
        {
            string empty = "";
            m_ItemSequenceNumber = empty;
            m_ProductCode = empty;
            m_ItemCommodityCode = empty;
            m_ItemDescription = empty;
            m_ItemQuantity = empty;
            m_ItemMeasurementUnit = empty;
            m_ItemUnitPrice = empty;
            m_ItemDiscountAmount = empty;
            m_ItemDiscountRate = empty;
            m_TaxDetails = null;
            m_LineItemTotal = empty;
        }
        public string ItemSequenceNumber
        {
            get
            {
                return m_ItemSequenceNumber;
            }
            set
            {
                m_ItemSequenceNumber = value;
            }
        }

        public string ProductCode
        {
            get
            {
                return m_ProductCode;
            }
            set
            {
                m_ProductCode = value;
            }
        }

        public string ItemCommodityCode
        {
            get
            {
                return m_ItemCommodityCode;
            }
            set
            {
                m_ItemCommodityCode = value;
            }
        }

        public string ItemDescription
        {
            get
            {
                return m_ItemDescription;
            }
            set
            {
                m_ItemDescription = value;
            }
        }

        public string ItemQuantity
        {
            get
            {
                return m_ItemQuantity;
            }
            set
            {
                m_ItemQuantity = value;
            }
        }

        public string ItemMeasurementUnit
        {
            get
            {
                return m_ItemMeasurementUnit;
            }
            set
            {
                m_ItemMeasurementUnit = value;
            }
        }

        public string ItemUnitPrice
        {
            get
            {
                return m_ItemUnitPrice;
            }
            set
            {
                m_ItemUnitPrice = value;
            }
        }

        public string ItemDiscountAmount
        {
            get
            {
                return m_ItemDiscountAmount;
            }
            set
            {
                m_ItemDiscountAmount = value;
            }
        }

        public string ItemDiscountRate
        {
            get
            {
                return m_ItemDiscountRate;
            }
            set
            {
                m_ItemDiscountRate = value;
            }
        }

        /// <summary>
        /// The array reference is stored without copying, so later changes to the caller's array
        /// elements show up in this item.
        /// </summary>
        public TaxDetail[] TaxDetails
        {
            get
            {
                return m_TaxDetails;
            }
            set
            {
                m_TaxDetails = value;
            }
        }

        /// <summary>
        /// Like the other amounts, kept as text. Nothing recomputes it from quantity, price or
        /// discount.
        /// </summary>
        public string LineItemTotal
        {
            get
            {
                return m_LineItemTotal;
            }
            set
            {
                m_LineItemTotal = value;
            }
        }
    }
    
    /// <summary>
    /// One tax entry, used in the TaxDetails arrays of both LineItemDetail and CommercialCard.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.GuidAttribute("fdd8bed1-9b6c-402f-ba09-2da763c0c5e4")]
    public class TaxDetail
    {
        private string m_TaxType;
        private string m_TaxAmount;
        private string m_TaxRate;
        private string m_MerchantTaxID;
        private string m_CustomerTaxID;
        private string m_VATInvoiceNumber;
        private string m_AlternateTaxID;

        /// <summary>
        /// Six fields start as empty strings. AlternateTaxID is not assigned here, so it starts as
        /// null.
        /// </summary>
        public TaxDetail()
        {
            string empty = "";
            m_TaxType = empty;
            m_TaxAmount = empty;
            m_TaxRate = empty;
            m_MerchantTaxID = empty;
            m_CustomerTaxID = empty;
            m_VATInvoiceNumber = empty;
        }
        public string TaxType
        {
            get
            {
                return m_TaxType;
            }
            set
            {
                m_TaxType = value;
            }
        }

        public string TaxAmount
        {
            get
            {
                return m_TaxAmount;
            }
            set
            {
                m_TaxAmount = value;
            }
        }

        public string TaxRate
        {
            get
            {
                return m_TaxRate;
            }
            set
            {
                m_TaxRate = value;
            }
        }

        public string MerchantTaxID
        {
            get
            {
                return m_MerchantTaxID;
            }
            set
            {
                m_MerchantTaxID = value;
            }
        }

        public string CustomerTaxID
        {
            get
            {
                return m_CustomerTaxID;
            }
            set
            {
                m_CustomerTaxID = value;
            }
        }

        public string VATInvoiceNumber
        {
            get
            {
                return m_VATInvoiceNumber;
            }
            set
            {
                m_VATInvoiceNumber = value;
            }
        }

        /// <summary>
        /// Reads as null unless the setter has run, unlike the other properties of this class.
        /// </summary>
        public string AlternateTaxID
        {
            get
            {
                return m_AlternateTaxID;
            }
            set
            {
                m_AlternateTaxID = value;
            }
        }
    }
    
    /// <summary>
    /// Purchase-card level data: summary fields, a tax array and a line-item array. Its Guid and
    /// AutoDual attribute give COM clients a stable identity, as for the other classes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.GuidAttribute("f45a2d83-feaf-409f-90f0-464666b96ced")]
    public class CommercialCard
    {
        private string m_PONumber;
        private string m_CustomerCode;
        private string m_TaxExempt;
        private string m_TaxExemptID;
        private string m_MerchantTaxID;
        private string m_DestinationZipCode;
        private string m_ProductDescription;
        private string m_ShipFromZipCode;
        private string m_DestinationCountryCode;
        /// <summary>
        /// Both arrays start null. Callers must check for null before reading their length or
        /// elements.
        /// </summary>
        private TaxDetail[] m_TaxDetails;
        private string m_SummaryCommodityCode;
        private string m_DiscountAmount;
        private string m_FreightAmount;
        private string m_DutyAmount;
        private string m_OrderDate;
        private LineItemDetail[] m_LineItemDetails;
        private string m_ShippingCompany;
        private string m_ShippingTrackingNumber;
        private string m_AdditionalFees;
        /// <summary>
        /// Sixteen fields are set here: fourteen strings become empty and the two arrays become
        /// null. ShippingCompany, ShippingTrackingNumber and AdditionalFees are not assigned, so
        /// they start as null.
        /// </summary>
        public CommercialCard()
        {
            string empty = "";
            m_PONumber = empty;
            m_CustomerCode = empty;
            m_TaxExempt = empty;
            m_TaxExemptID = empty;
            m_MerchantTaxID = empty;
            m_DestinationZipCode = empty;
            m_ProductDescription = empty;
            m_ShipFromZipCode = empty;
            m_DestinationCountryCode = empty;
            m_TaxDetails = null;
            m_SummaryCommodityCode = empty;
            m_DiscountAmount = empty;
            m_FreightAmount = empty;
            m_DutyAmount = empty;
            m_OrderDate = empty;
            m_LineItemDetails = null;
        }

        public string PONumber
        {
            get
            {
                return m_PONumber;
            }
            set
            {
                m_PONumber = value;
            }
        }

        public string CustomerCode
        {
            get
            {
                return m_CustomerCode;
            }
            set
            {
                m_CustomerCode = value;
            }
        }
        /// <summary>
        /// Kept as text, with no conversion to bool, so whatever marker the setter receives is what
        /// is stored.
        /// </summary>
        public string TaxExempt
        {
            get
            {
                return m_TaxExempt;
            }
            set
            {
                m_TaxExempt = value;
            }
        }
        public string TaxExemptID
        {
            get
            {
                return m_TaxExemptID;
            }
            set
            {
                m_TaxExemptID = value;
            }
        }
        public string MerchantTaxID
        {
            get
            {
                return m_MerchantTaxID;
            }
            set
            {
                m_MerchantTaxID = value;
            }
        }
        public string DestinationZipCode
        {
            get
            {
                return m_DestinationZipCode;
            }
            set
            {
                m_DestinationZipCode = value;
            }
        }
        public string ProductDescription
        {
            get
            {
                return m_ProductDescription;
            }
            set
            {
                m_ProductDescription = value;
            }
        }
        public string ShipFromZipCode
        {
            get
            {
                return m_ShipFromZipCode;
            }
            set
            {
                m_ShipFromZipCode = value;
            }
        }
        public string DestinationCountryCode
        {
            get
            {
                return m_DestinationCountryCode;
            }
            set
            {
                m_DestinationCountryCode = value;
            }
        }
        /// <summary>
        /// Stores and returns the caller's array reference as is, in the same way as
        /// LineItemDetail.TaxDetails.
        /// </summary>
        public TaxDetail[] TaxDetails
        {
            get
            {
                return m_TaxDetails;
            }
            set
            {
                m_TaxDetails = value;
            }
        }
        public string SummaryCommodityCode
        {
            get
            {
                return m_SummaryCommodityCode;
            }
            set
            {
                m_SummaryCommodityCode = value;
            }

        }
        public string DiscountAmount
        {
            get
            {
                return m_DiscountAmount;
            }
            set
            {
                m_DiscountAmount = value;
            }
        }

        public string FreightAmount
        {
            get
            {
                return m_FreightAmount;
            }
            set
            {
                m_FreightAmount = value;
            }
        }
        public string DutyAmount
        {
            get
            {
                return m_DutyAmount;
            }
            set
            {
                m_DutyAmount = value;
            }
        }
        /// <summary>
        /// Stored as text, with no date parsing or format check.
        /// </summary>
        public string OrderDate
        {
            get
            {
                return m_OrderDate;
            }
            set
            {
                m_OrderDate = value;
            }
        }
        /// <summary>
        /// The array reference is shared with the caller. The setter accepts null or an empty array
        /// without complaint.
        /// </summary>
        public LineItemDetail[] LineItemDetails
        {
            get
            {
                return m_LineItemDetails;
            }
            set
            {
                m_LineItemDetails = value;
            }
        }

        /// <summary>
        /// Starts as null because the constructor does not assign it.
        /// </summary>
        public string ShippingCompany
        {
            get
            {
                return m_ShippingCompany;
            }
            set
            {
                m_ShippingCompany = value;
            }
        }
        /// <summary>
        /// Also starts as null: the constructor does not assign it.
        /// </summary>
        public string ShippingTrackingNumber
        {
            get
            {
                return m_ShippingTrackingNumber;
            }
            set
            {
                m_ShippingTrackingNumber = value;
            }
        }
        /// <summary>
        /// Starts as null, and is stored as text like the other amounts.
        /// </summary>
        public string AdditionalFees
        {
            get
            {
                return m_AdditionalFees;
            }
            set
            {
                m_AdditionalFees = value;
            }
        }
    }
}
