namespace Bralalor
{
    class NIniFile
    {
        private string m_fileName;
        private string m_section;

        public NIniFile(string fileName)
        {
            m_fileName = fileName;
        }

        public string Section
        {
            get { return m_section; }
            set { m_section = value; }
        }
    }
}
