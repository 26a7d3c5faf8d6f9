/*
 * Holds a key slot, a KSN and a KCV as strings. The constructor assigns nothing, so all three read
 * as null until they are set.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("9C1DB712-9728-4ABD-9521-56138C1641FE")]
    public class DUKPTKeyInfo
    {
        /// <summary>
        /// These are null by default, so string members cannot be called on them before assignment.
        /// </summary>
        private string m_KeySlot;
        private string m_KSN;
        private string m_KCV;

        public DUKPTKeyInfo()
        {
        }

        public string KeySlot
        {
            get { return m_KeySlot; }
            set { m_KeySlot = value; }
        }

        public string KSN
        {
            get { return m_KSN; }
            set { m_KSN = value; }
        }

        public string KCV
        {
            get { return m_KCV; }
            set { m_KCV = value; }
        }
    }
}
