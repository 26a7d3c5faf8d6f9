/*
 * Holds a merchant ID, a service user name and a service password as strings, all null until they
 * are set.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E617D6B7-254C-457F-8654-6EF0F3A38AFD")]
    public class HostCredentialInfo
    {
        private string m_MID;
        private string m_ServiceUser;
        /// <summary>
        /// The password is stored and returned unchanged like the other two fields; no masking or
        /// encoding happens here.
        /// </summary>
        private string m_ServicePassword;

        public HostCredentialInfo()
        {
        }

        public string MID
        {
            get { return m_MID; }
            set { m_MID = value; }
        }

        public string ServiceUser
        {
            get { return m_ServiceUser; }
            set { m_ServiceUser = value; }
        }

        public string ServicePassword
        {
            get { return m_ServicePassword; }
            set { m_ServicePassword = value; }
        }
    }
}
