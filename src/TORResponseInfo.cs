/*
 * Carries a response record as thirteen string properties on a class exposed to COM: record type,
 * host response code, message and reference number, gateway id, batch number, masked card number,
 * reversal timestamp and auth code, and the original transaction's amount, type, date-time and
 * auth code. Every field starts as an empty string. Each property is a plain get/set pass-through,
 * so the object holds exactly what a caller assigns, with no parsing or validation.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// AutoDual gives COM clients a generated class interface, usable through both late and early
    /// binding. Its layout follows member order, so reordering or inserting properties changes it
    /// for clients already compiled against it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("5B64406D-B3B5-4BA2-A019-BD540DCB9ED6")]
    public class TORResponseInfo
    {
        private string m_RecordType;
        private string m_ReversalTimeStamp;
        private string m_HostResponseCode;
        private string m_HostResponseMessage;
        private string m_HostReferenceNumber;
        private string m_GatewayTransId;
        private string m_OrigAmount;
        private string m_MaskedPAN;
        private string m_BatchNo;
        private string m_ReversalAuthCode;
        private string m_OrigTransType;
        private string m_OrigTransDateTime;
        private string m_OrigTransAuthCode;


        /// <summary>
        /// COM creation needs this public parameterless constructor. Filling every field with an
        /// empty string means any property never assigned reads back as an empty string, not null.
        /// </summary>
        public TORResponseInfo()
        {
            string emptystring = "";
            m_RecordType = emptystring;
            m_ReversalTimeStamp = emptystring;
            m_HostResponseCode = emptystring;
            m_HostResponseMessage = emptystring;
            m_HostReferenceNumber = emptystring;
            m_GatewayTransId = emptystring;
            m_OrigAmount = emptystring;
            m_MaskedPAN = emptystring;
            m_BatchNo = emptystring;
            m_ReversalAuthCode = emptystring;
            m_OrigTransType = emptystring;
            m_OrigTransDateTime = emptystring;
            m_OrigTransAuthCode = emptystring;
        }

        public string RecordType
        {
            get { return m_RecordType; }
            set { m_RecordType = value; }
        }
        public string ReversalTimeStamp
        {
            get { return m_ReversalTimeStamp; }
            set { m_ReversalTimeStamp = value; }
        }
        public string HostResponseCode
        {
            get { return m_HostResponseCode; }
            set { m_HostResponseCode = value; }
        }
        public string HostResponseMessage
        {
            get { return m_HostResponseMessage; }
            set { m_HostResponseMessage = value; }
        }
        public string HostReferenceNumber
        {
            get { return m_HostReferenceNumber; }
            set { m_HostReferenceNumber = value; }
        }
        public string GatewayTransId
        {
            get { return m_GatewayTransId; }
            set { m_GatewayTransId = value; }
        }
        /// <summary>
        /// The amount is kept as text, so whatever format the caller supplies is passed on
        /// unchanged and nothing here converts or range-checks it.
        /// </summary>
        public string OrigAmount
        {
            get { return m_OrigAmount; }
            set { m_OrigAmount = value; }
        }
        public string MaskedPAN
        {
            get { return m_MaskedPAN; }
            set { m_MaskedPAN = value; }
        }
        public string BatchNo
        {
            get { return m_BatchNo; }
            set { m_BatchNo = value; }
        }
        public string ReversalAuthCode
        {
            get { return m_ReversalAuthCode; }
            set { m_ReversalAuthCode = value; }
        }
        public string OrigTransType
        {
            get { return m_OrigTransType; }
            set { m_OrigTransType = value; }
        }
        /// <summary>
        /// The date-time is also plain text, with no format enforced.
        /// </summary>
        public string OrigTransDateTime
        {
            get { return m_OrigTransDateTime; }
            set { m_OrigTransDateTime = value; }
        }
        public string OrigTransAuthCode
        {
            get { return m_OrigTransAuthCode; }
            set { m_OrigTransAuthCode = value; }
        }
    }
}
