/*
 * Carries a data string and a KSN string, both starting empty, with plain accessors and no logic
 * of its own.
 */
using System;
using System.Runtime.InteropServices;


namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("EEF04229-89D8-4917-B74C-0222AA4CCF20")]
    public class CustomMACData
    {
        /// <summary>
        /// Both fields start as "" rather than null, so readers get an empty string until a value
        /// is assigned.
        /// </summary>
        private string m_Data;
        private string m_KSN;

        public CustomMACData()
        {
            string strIni = "";
            m_Data = strIni;
            m_KSN = strIni;
        }

        public string Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public string KSN
        {
            get { return m_KSN; }
            set { m_KSN = value; }
        }
    }
}
