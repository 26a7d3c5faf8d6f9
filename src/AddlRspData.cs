/*
 * Carries twenty-five strings of additional response data, from ACI and TransID through EMVTags,
 * as one COM-visible object. Each value lives in a private field that the constructor sets to an
 * empty string. After that, the field is read and written only through its same-named property,
 * with no parsing, trimming or validation. Nothing in the class fills the object itself: a reader
 * gets back exactly what was last assigned, null included.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// The fixed GUID is the identity COM clients create this class by. AutoDual generates a dual
    /// interface from the public members, so adding, removing or reordering properties changes the
    /// interface layout that early-bound COM clients were built against.
    /// </summary>
    [GuidAttribute("2B6F3D0E-5A41-4C7E-9D1A-6E2F0B7C4A11")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AddlRspData
    {
        private string m_ACI;
        private string m_TransID;
        private string m_CardLevelResult;
        private string m_SourceReasonCode;
        private string m_BankNetData;
        private string m_POSEntryModeChg;
        private string m_TranEditErrCode;
        private string m_DiscProcCode;
        private string m_DiscPOSEntry;
        private string m_DiscRespCode;
        private string m_POSData;
        private string m_DiscTransQualifier;
        private string m_DiscNRID;
        private string m_TrnmsnDateTime;
        private string m_OrigSTAN;
        private string m_CVVErrorCode;
        private string m_XCodeResp;
        private string m_AthNtwkID;
        private string m_TermEntryCapablt;
        private string m_POSEntryMode;
        private string m_ServCode;
        private string m_SpendQInd;
        private string m_WltID;
        private string m_LocalDateTime;
        private string m_EMVTags;

        /// <summary>
        /// Sets all twenty-five fields to the same empty string, so no property returns null until
        /// a caller assigns null itself; an unset value and one assigned as empty look the same to
        /// readers.
        /// </summary>
        public AddlRspData()
        {
            string emptystring = "";
            m_ACI = emptystring;
            m_TransID = emptystring;
            m_CardLevelResult = emptystring;
            m_SourceReasonCode = emptystring;
            m_BankNetData = emptystring;
            m_POSEntryModeChg = emptystring;
            m_TranEditErrCode = emptystring;
            m_DiscProcCode = emptystring;
            m_DiscPOSEntry = emptystring;
            m_DiscRespCode = emptystring;
            m_POSData = emptystring;
            m_DiscTransQualifier = emptystring;
            m_DiscNRID = emptystring;
            m_TrnmsnDateTime = emptystring;
            m_OrigSTAN = emptystring;
            m_CVVErrorCode = emptystring;
            m_XCodeResp = emptystring;
            m_AthNtwkID = emptystring;
            m_TermEntryCapablt = emptystring;
            m_POSEntryMode = emptystring;
            m_ServCode = emptystring;
            m_SpendQInd = emptystring;
            m_WltID = emptystring;
            m_LocalDateTime = emptystring;
            m_EMVTags = emptystring;
        }

        /// <summary>
        /// Like every property below, this passes straight through to its field: the setter stores
        /// the reference unchanged, so surrounding spaces and nulls survive.
        /// </summary>
        public string ACI
        {
            get { return m_ACI; }
            set { m_ACI = value; }
        }
        public string TransID
        {
            get { return m_TransID; }
            set { m_TransID = value; }
        }
        public string CardLevelResult
        {
            get { return m_CardLevelResult; }
            set { m_CardLevelResult = value; }
        }
        public string SourceReasonCode
        {
            get { return m_SourceReasonCode; }
            set { m_SourceReasonCode = value; }
        }
        public string BankNetData
        {
            get { return m_BankNetData; }
            set { m_BankNetData = value; }
        }
        public string POSEntryModeChg
        {
            get { return m_POSEntryModeChg; }
            set { m_POSEntryModeChg = value; }
        }
        public string TranEditErrCode
        {
            get { return m_TranEditErrCode; }
            set { m_TranEditErrCode = value; }
        }
        public string DiscProcCode
        {
            get { return m_DiscProcCode; }
            set { m_DiscProcCode = value; }
        }
        public string DiscPOSEntry
        {
            get { return m_DiscPOSEntry; }
            set { m_DiscPOSEntry = value; }
        }
        public string DiscRespCode
        {
            get { return m_DiscRespCode; }
            set { m_DiscRespCode = value; }
        }
        public string POSData
        {
            get { return m_POSData; }
            set { m_POSData = value; }
        }
        public string DiscTransQualifier
        {
            get { return m_DiscTransQualifier; }
            set { m_DiscTransQualifier = value; }
        }
        public string DiscNRID
        {
            get { return m_DiscNRID; }
            set { m_DiscNRID = value; }
        }
        /// <summary>
        /// Kept as text, not as a DateTime; no format is checked or converted here, so any parsing
        /// is left to the reader.
        /// </summary>
        public string TrnmsnDateTime
        {
            get { return m_TrnmsnDateTime; }
            set { m_TrnmsnDateTime = value; }
        }
        /// <summary>
        /// Stored as a string, so any leading zeros in the assigned value are kept.
        /// </summary>
        public string OrigSTAN
        {
            get { return m_OrigSTAN; }
            set { m_OrigSTAN = value; }
        }
        public string CVVErrorCode
        {
            get { return m_CVVErrorCode; }
            set { m_CVVErrorCode = value; }
        }
        public string XCodeResp
        {
            get { return m_XCodeResp; }
            set { m_XCodeResp = value; }
        }
        public string AthNtwkID
        {
            get { return m_AthNtwkID; }
            set { m_AthNtwkID = value; }
        }
        public string TermEntryCapablt
        {
            get { return m_TermEntryCapablt; }
            set { m_TermEntryCapablt = value; }
        }
        public string POSEntryMode
        {
            get { return m_POSEntryMode; }
            set { m_POSEntryMode = value; }
        }
        public string ServCode
        {
            get { return m_ServCode; }
            set { m_ServCode = value; }
        }
        public string SpendQInd
        {
            get { return m_SpendQInd; }
            set { m_SpendQInd = value; }
        }
        public string WltID
        {
            get { return m_WltID; }
            set { m_WltID = value; }
        }
        /// <summary>
        /// Like TrnmsnDateTime, this is stored as unparsed text.
        /// </summary>
        public string LocalDateTime
        {
            get { return m_LocalDateTime; }
            set { m_LocalDateTime = value; }
        }
        /// <summary>
        /// Held as a single string; the class neither splits nor decodes the tags it contains.
        /// </summary>
        public string EMVTags
        {
            get { return m_EMVTags; }
            set { m_EMVTags = value; }
        }
    }
}
