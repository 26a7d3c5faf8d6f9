using System;
using System.IO.Ports;

namespace POSLink
{
    partial class ComAccess
    {
        public ComAccess()
        {
        }

        public unsafe int Open(sbyte* lpszPortNum, uint baudRate, int xoff, int xon, int dataBits)
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
        }

        public unsafe uint ReadData(void* lpData, uint len)
        {
            throw new NotImplementedException();
        }
    }
}
