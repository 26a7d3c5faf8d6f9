/*
 * Holds connection settings (communication type, timeout, TCP address and port, serial port and
 * baud rate) as strings and writes them to an INI file. Each property setter stores its value and
 * raises a matching flag. saveFile then writes, under one section, every value that is non-empty
 * or whose flag is set, and clears that flag once the key is written. A value set to an empty
 * string on purpose is therefore still written over the stored one, while a value that was never
 * set and is still empty leaves the file's existing key alone.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// AutoDual exposes the members to COM clients through a dual interface, and the fixed Guid
    /// keeps the class identity the same for those clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("f707a448-4758-48ea-956e-9d1c242d079b")]
    public class CommSetting
    {
        //ConnectType
        const string SECTION_COMMUNICATE = "COMMUNICATE";
        const string KEY_COMMTYPE = "CommType";
        	
        //TIMEOUT
        const string KEY_TIMEOUT = "TIMEOUT";

        //TCP
        const string KEY_IP = "IP";
        const string KEY_PORT= "PORT";
	
        //RS232
        const string KEY_SERIALPORT = "SERIALPORT";
        const string KEY_BAUDRATE = "BAUDRATE";

        private string m_comm;
        private string m_timeout;

        private string m_serialPort;
        private string m_DestIp;
        private string m_DestPort;
        private string m_BaudRate;

        /// <summary>
        /// Each flag is 1 once its setter has run and goes back to 0 after saveFile writes the key,
        /// which is what lets an empty value be written on purpose.
        /// </summary>
        private int m_comFlag;
        private int m_timeoutFlag;
        private int m_spFlag;
        private int m_ipFlag;
        private int m_portFlag;
        private int m_baudRateFlag;

        public CommSetting()
        {
            string strIni = "";
            m_comm = strIni;
            m_timeout = strIni;

            m_serialPort = strIni;
            m_DestIp = strIni;
            m_DestPort = strIni;
            m_BaudRate = strIni;

            m_comFlag = 0;
            m_timeoutFlag = 0;
            m_spFlag = 0;
            m_ipFlag = 0;
            m_portFlag = 0;
            m_baudRateFlag = 0;
        }

        public string CommType
        {
            get { return m_comm; }
            set { m_comm = value; m_comFlag = 1; }
        }

        public string TimeOut
        {
            get { return m_timeout; }
            set { m_timeout = value; m_timeoutFlag = 1; }
        }

        public string SerialPort
        {
            get { return m_serialPort; }
            set { m_serialPort = value; m_spFlag = 1; }
        }

        public string DestIP
        {
            get { return m_DestIp; }
            set { m_DestIp = value; m_ipFlag = 1; }
        }

        public string DestPort
        {
            get { return m_DestPort; }
            set { m_DestPort = value; m_portFlag = 1; }
        }

        public string BaudRate
        {
            get { return m_BaudRate; }
            set { m_BaudRate = value; m_baudRateFlag = 1; }
        }

        public void saveFile()
        {

            // The name is relative, so the file is resolved against the process's current working
            // directory.
            string strFileName = "commsetting.ini";
            NIniFile ini = new NIniFile(strFileName);
            // Section has to be set before any Write, because NIniFile uses it to find or create
            // the [COMMUNICATE] block.
            ini.Section = SECTION_COMMUNICATE;

            // Example: after CommType = "" the flag is 1, so "CommType=" is written with an empty
            // value; if the setter was never called and m_comm is still "", the key is skipped.
            if (m_comm.Length > 0 || m_comFlag != 0)
            {
                ini.Write(KEY_COMMTYPE, m_comm);
                m_comFlag = 0;
            }
            if (m_timeout.Length > 0 || m_timeoutFlag != 0)
            {
                ini.Write(KEY_TIMEOUT, m_timeout);
                m_timeoutFlag = 0;
            }

            if (m_serialPort.Length > 0 || m_spFlag != 0)
            {
                ini.Write(KEY_SERIALPORT, m_serialPort);
                m_spFlag = 0;
            }
            if (m_DestIp.Length > 0 || m_ipFlag != 0)
            {
                ini.Write(KEY_IP, m_DestIp);
                m_ipFlag = 0;
            }
            if (m_DestPort.Length > 0 || m_portFlag != 0)
            {
                ini.Write(KEY_PORT, m_DestPort);
                m_portFlag = 0;
            }
            if (m_BaudRate.Length > 0 || m_baudRateFlag != 0)
            {
                ini.Write(KEY_BAUDRATE, m_BaudRate);
                m_baudRateFlag = 0;
            }
         }
     }
}
