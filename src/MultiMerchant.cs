/*
 * Holds an identifier and a name as two string properties on a class exposed to COM. Both start as
 * empty strings, so callers that read them before any assignment get an empty string rather than
 * null.
 */
using System.Runtime.InteropServices;

//-------------------------------------------------------------------------------------------------------------------------------
// These class lets the application send the required params to POSLink dll //
//-------------------------------------------------------------------------------------------------------------------------------

namespace POSLink
{   
    // Classes are valid COM types
    [GuidAttribute("8A684043-8C16-4A86-9B32-27CD6ADBCFA6")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MultiMerchant
    {
        private string m_Id;
        private string m_Name;
      
        /// <summary>
        /// COM clients need a public parameterless constructor to create the object.
        /// </summary>
        public MultiMerchant()
        {
            string emptystring = "";
            m_Id = emptystring;
            m_Name = emptystring;
        }

        /// <summary>
        /// The setters store whatever is passed, including null, with no checks.
        /// </summary>
        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    
    }
}
