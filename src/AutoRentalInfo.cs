/*
 * Wraps one array of ExtraChargeItem for COM callers; the constructor leaves it null, not empty,
 * so readers must check for null before taking its length.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    [GuidAttribute("5D2F8B36-9E1A-4C7D-B3F6-8E0A2D5C1B65")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AutoRentalInfo
    {
        private ExtraChargeItem[] m_ExtraChargeItems;

        public AutoRentalInfo()
        {

            m_ExtraChargeItems = null;
        }

        public ExtraChargeItem[] ExtraChargeItems
        {
            get { return m_ExtraChargeItems; }
            set { m_ExtraChargeItems = value; }
        }
    }
}
