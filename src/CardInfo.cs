/*
 * An empty COM-visible class with only a default constructor; it holds no data.
 */
using System.Runtime.InteropServices;

namespace POSLink
{
    [GuidAttribute("3A7D9E14-6B2C-4E8F-9A05-2C8E4F1B6D54")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CardInfo
    {
        public CardInfo()
        {
        }
    }
}
