/*
 * Holds ten string settings for a Google Smart Tap request, such as the collector ID, store
 * locale, terminal ID, merchant details, service type, security and end-tap values. The
 * constructor leaves every field null, so a value that was never assigned reads as null rather
 * than as an empty string. The properties only store and return what they are given.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("CC2653BC-0E11-4BA0-9C23-37D44D74E7AC")]
    public class GoogleSmartTap
    {
        /// <summary>
        /// Each field maps one to one onto a property, and no state is derived from them.
        /// </summary>
        private string m_GoogleSmartTapCAP;
        private string m_CollectID;
        private string m_StoreLocaleID;
        private string m_TerminalID;
        private string m_MerchantName;
        private string m_MerchantCategory;
        private string m_ServiceType;
        private string m_Security;
        private string m_EndTap;
        private string m_OseToPpse;

        public GoogleSmartTap()
        {
        }

        public string GoogleSmartTapCAP
        {
            get { return m_GoogleSmartTapCAP; }
            set { m_GoogleSmartTapCAP = value; }
        }

        public string CollectID
        {
            get { return m_CollectID; }
            set { m_CollectID = value; }
        }

        public string StoreLocaleID
        {
            get { return m_StoreLocaleID; }
            set { m_StoreLocaleID = value; }
        }

        public string TerminalID
        {
            get { return m_TerminalID; }
            set { m_TerminalID = value; }
        }

        public string MerchantName
        {
            get { return m_MerchantName; }
            set { m_MerchantName = value; }
        }

        public string MerchantCategory
        {
            get { return m_MerchantCategory; }
            set { m_MerchantCategory = value; }
        }

        public string ServiceType
        {
            get { return m_ServiceType; }
            set { m_ServiceType = value; }
        }

        public string Security
        {
            get { return m_Security; }
            set { m_Security = value; }
        }

        /// <summary>
        /// EndTap and OseToPpse are plain strings as well; nothing parses them as booleans, so
        /// whatever text is assigned is kept unchanged.
        /// </summary>
        public string EndTap
        {
            get { return m_EndTap; }
            set { m_EndTap = value; }
        }

        public string OseToPpse
        {
            get { return m_OseToPpse; }
            set { m_OseToPpse = value; }
        }

    }
}
