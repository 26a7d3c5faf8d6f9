using System;

namespace POSLink
{
    public partial class PosLink
    {
        /// <summary>
        /// Process transaction
        /// </summary>
        public ProcessTransResult ProcessTrans()
        {
            throw new NotImplementedException();
        }

        private int UARTSend(string buf, int timeout)
        {
            throw new NotImplementedException();
        }

        private int UARTRecv(ref string recv, int timeout)
        {
            throw new NotImplementedException();
        }
    }
}
