/*
 * Holds an application name and version as strings, both starting empty, with plain accessors.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("41801B98-847C-48A0-B958-3C5482BEC113")]
    public class DeviceInfo
    {
        /// <summary>
        /// Both are stored as given; the version is never parsed or compared here.
        /// </summary>
        private string m_AppName;
        private string m_AppVersion;

        public DeviceInfo()
        {
            string strIni = "";
            m_AppName = strIni;
            m_AppVersion = strIni;
        }

        public string AppName
        {
            get { return m_AppName; }
            set { m_AppName = value; }
        }

        public string AppVersion
        {
            get { return m_AppVersion; }
            set { m_AppVersion = value; }
        }
    }
}
