using System;
using System.Collections.Generic;

namespace POSLink
{
    partial class packPayload
    {
        public int pack(PayloadRequest request, ref List<string> packs)
        {
            throw new NotImplementedException();
        }

        private string pacEachType(string type)
        {
            throw new NotImplementedException();
        }
    }
}
