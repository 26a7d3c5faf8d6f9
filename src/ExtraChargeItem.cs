/*
 * One extra charge as a pair of strings, its item type and amount, kept for COM callers and
 * collected in AutoRentalInfo's array.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    [GuidAttribute("9E4B7A21-0C6D-4F3E-8B52-7A1D3C6E9F43")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ExtraChargeItem
    {
        private string m_ItemType;
        /// <summary>
        /// The amount is text; no number format is parsed or checked here.
        /// </summary>
        private string m_ExtraChargeAmount;

        public ExtraChargeItem()
        {
            string emptystring = "";
            m_ItemType = emptystring;
            m_ExtraChargeAmount = emptystring;
        }

        public string ItemType
        {
            get { return m_ItemType; }
            set { m_ItemType = value; }
        }
        public string ExtraChargeAmount
        {
            get { return m_ExtraChargeAmount; }
            set { m_ExtraChargeAmount = value; }
        }
    }
}
