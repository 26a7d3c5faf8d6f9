/*
 * Holds a single host terminal ID string that starts as "" rather than null, so reading it before
 * any assignment gives an empty string.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E3F2AA77-EFE9-47B4-B13E-10FEBC855C36")]
    public class HostCredentialRspInfo
    {
        private string m_HostTID;

        public HostCredentialRspInfo()
        {
            m_HostTID = "";
        }

        public string HostTID
        {
            get { return m_HostTID; }
            set { m_HostTID = value; }
        }
    }
}
