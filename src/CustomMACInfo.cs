/*
 * Carries four strings (key type, work mode, key slot and data) with plain get/set properties and
 * no validation. The constructor sets each one to an empty string, so none of them reads as null
 * before it is assigned.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("47BAACA0-5AAA-4C37-BE3C-C3DDAC94C8C0")]
    public class CustomMACInfo
    {
        /// <summary>
        /// Values are kept exactly as given, and no property checks format or range.
        /// </summary>
        private string m_KeyType;
        private string m_WorkMode;
        private string m_KeySlot;
        private string m_Data;

        public CustomMACInfo()
        {
            string strIni = "";
            m_KeyType = strIni;
            m_WorkMode = strIni;
            m_KeySlot = strIni;
            m_Data = strIni;
        }

        public string KeyType
        {
            get { return m_KeyType; }
            set { m_KeyType = value; }
        }

        public string WorkMode
        {
            get { return m_WorkMode; }
            set { m_WorkMode = value; }
        }

        public string KeySlot
        {
            get { return m_KeySlot; }
            set { m_KeySlot = value; }
        }

        public string Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }
    }
}
