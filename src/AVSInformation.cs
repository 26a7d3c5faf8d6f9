/*
 * A COM-visible holder of five strings: the AVS approval code and message, a zip code and two
 * address lines. Each property reads and writes its backing field directly, with no checks, so
 * whatever a caller assigns, including null, is what is later returned.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    [GuidAttribute("6C1E2A9B-3F5D-4B8A-A0E7-1D4C9B2E7F32")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AVSInformation
    {
        private string m_AVSApprovalCode;
        private string m_AVSMessage;
        private string m_ZipCode;
        private string m_Address;
        private string m_Address2;

        /// <summary>
        /// Starts every field as an empty string rather than null, so any property can be read
        /// before it is set without a null check.
        /// </summary>
        public AVSInformation()
        {
            string emptystring = "";
            m_AVSApprovalCode = emptystring;
            m_AVSMessage = emptystring;
            m_ZipCode = emptystring;
            m_Address = emptystring;
            m_Address2 = emptystring;
        }

        public string AVSApprovalCode
        {
            get { return m_AVSApprovalCode; }
            set { m_AVSApprovalCode = value; }
        }
        public string AVSMessage
        {
            get { return m_AVSMessage; }
            set { m_AVSMessage = value; }
        }
        public string ZipCode
        {
            get { return m_ZipCode; }
            set { m_ZipCode = value; }
        }
        public string Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }
        public string Address2
        {
            get { return m_Address2; }
            set { m_Address2 = value; }
        }
    }
}
