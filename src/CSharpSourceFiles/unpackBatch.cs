using System;
using System.Collections.Generic;

namespace POSLink
{
    class packBatch
    {
        public int pack(BatchRequest request, ref List<string> packs)
        {
            throw new NotImplementedException();
        }
    }

    class unpackBatch
    {
        public int unpack(int iCommand, string[] items, ref BatchResponse response)
        {
            throw new NotImplementedException();
        }
    }
}
