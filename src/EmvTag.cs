/*
 * Declares twelve protected string fields for EMV values and no public accessors, so the fields
 * can be reached only inside this class and classes derived from it. The constructor leaves every
 * field null.
 */
using System;
using System.Runtime.InteropServices;


namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("41926E87-B4B5-4437-97FB-0730F61CC76B")]
    public class EmvTag
    {
        protected string m_Tc;
        protected string m_Tvr;
        protected string m_Aid;
        protected string m_Tsi;
        protected string m_Atc;
        protected string m_AppLabel;
        protected string m_AppPreferName;
        protected string m_Iad;
        protected string m_Arc;
        protected string m_Cid;
        protected string m_Cvm;
        protected string m_Arqc;

        public EmvTag()
        {
        }
    };

}
