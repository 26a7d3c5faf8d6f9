using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// COM-visible with a fixed Guid and an AutoDual interface. Member changes reach early-bound
    /// COM clients, and the Guid must stay fixed for registered clients.
    /// </summary>
    [GuidAttribute("9D0A562D-0A2A-42BF-8E1B-B4D172761352")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ReportTransInfo : TransInfo
    {
        /// <summary>
        /// Every field declared in this class starts as "". SN is backed by m_SN, which this class
        /// does not declare, so it comes from TransInfo and is not set here.
        /// </summary>
        public ReportTransInfo()
        {
            m_DiscountAmount = "";
            m_ChargedAmount = "";
            m_SignatureStatus = "";
            m_Fps = "";
            m_FpsSignature = "";
            m_FpsReceipt = "";
            m_Token = "";
            m_HRef = "";
            m_SettlementDate = "";
            m_HostEchoData = "";
            m_PinStatusNum = "";
            m_ValidationCode = "";
            m_UserLanguageStatus = "";
            m_GlobalUid = "";
        }
        /// <summary>
        /// Discount amount information collected by the PED
        /// </summary>
        public string DiscountAmount
        {
            get { return m_DiscountAmount; }
            set { m_DiscountAmount = value; }
        }
        /// <summary>
        /// Charged amount
        /// </summary>
        public string ChargedAmount
        {
            get { return m_ChargedAmount; }
            set { m_ChargedAmount = value; }
        }
        /// <summary>
        /// SignatureStatus. true=0; false=1
        /// </summary>
        public string SignatureStatus
        {
            // Kept as the raw string. Per the summary, "0" means true and "1" false, the reverse
            // of the usual bit reading. No conversion to bool happens here, and the "" default
            // matches neither.
            get { return m_SignatureStatus; }
            set { m_SignatureStatus = value; }
        }
        /// <summary>
        /// FPS Data
        /// </summary>
        public string Fps
        {
            get { return m_Fps; }
            set { m_Fps = value; }
        }
        /// <summary>
        /// FpsSignature Data
        /// </summary>
        public string FpsSignature
        {
            get { return m_FpsSignature; }
            set { m_FpsSignature = value; }
        }
        /// <summary>
        /// FpsReceipt Data
        /// </summary>
        public string FpsReceipt
        {
            get { return m_FpsReceipt; }
            set { m_FpsReceipt = value; }
        }
        /// <summary>
        /// Token
        /// Value: Token string
        /// </summary>
        public string Token
        {
            get { return m_Token; }
            set { m_Token = value; }
        }
        /// <summary>
        /// HRef
        /// Value: HRef string
        /// </summary>
        public string HRef
        {
            get { return m_HRef; }
            set { m_HRef = value; }
        }
        /// <summary>
        /// SN.
        /// Value: SN string
        /// </summary>
        public string SN
        {
            // m_SN belongs to TransInfo; its starting value is decided there, not by this
            // constructor.
            get { return m_SN; }
            set { m_SN = value; }
        }
        /// <summary>
        /// SettlementDate
        /// </summary>
        public string SettlementDate
        {
            get { return m_SettlementDate; }
            set { m_SettlementDate = value; }
        }
        /// <summary>
        /// HostEchoData
        /// </summary>
        public string HostEchoData
        {
            get { return m_HostEchoData; }
            set { m_HostEchoData = value; }
        }
        /// <summary>
        /// Pin Bypass Status. 1 - NoPIN; Others - PIN  Provided
        /// </summary>
        public string PinStatusNum
        {
            // Only "1" means no PIN, so any other value counts as PIN provided. That includes the
            // "" default, so a caller that tests only for "1" treats an unset status as PIN
            // provided.
            get { return m_PinStatusNum; }
            set { m_PinStatusNum = value; }
        }
        /// <summary>
        /// Balance Enquiry Validation code result. 0 - No Match; 1 - Match, 2 - not present
        /// </summary>
        public string ValidationCode
        {
            // Valid codes are "0", "1" and "2". The "" default matches none of them, so callers
            // need a separate case for unset.
            get { return m_ValidationCode; }
            set { m_ValidationCode = value; }
        }
        /// <summary>
        /// UserLanguageStatus. 1 - English; 2 - French
        /// Identifies the language specified by the user as a result of a soft key on the device
        /// </summary>
        public string UserLanguageStatus
        {
            // "1" is English and "2" French; the "" default stands for neither, so callers need
            // their own fallback language.
            get { return m_UserLanguageStatus; }
            set { m_UserLanguageStatus = value; }
        }
        /// <summary>
        /// GlobalUid
        /// Uniquely identifies a POSHost/POSLinkPED request uniquely across POS. Used with POSLinkAPI only
        /// </summary>
        public string GlobalUid
        {
            get { return m_GlobalUid; }
            set { m_GlobalUid = value; }
        }
        /// <summary>
        /// Backing fields for this class only; SN and any other inherited members keep their
        /// storage in TransInfo.
        /// </summary>
        private string m_DiscountAmount;
        private string m_ChargedAmount;
        private string m_SignatureStatus;
        private string m_Fps;
        private string m_FpsSignature;
        private string m_FpsReceipt;
        private string m_Token;
        private string m_HRef;

        private string m_SettlementDate;
        private string m_HostEchoData;
        private string m_PinStatusNum;
        private string m_ValidationCode;
        private string m_UserLanguageStatus;
        private string m_GlobalUid;
    }
}
