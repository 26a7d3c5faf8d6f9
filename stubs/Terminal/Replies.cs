// STAND-IN for a PAX payment terminal: the answer to each command, computed from the request.
using System;
using System.Collections.Generic;

namespace PaxStandIn
{
    public partial class Terminal
    {
        // Every request the stand-in answered, as its fields ([0] command, [1] version, ...).
        public readonly List<string[]> Requests = new List<string[]>();

        // The reply fields (command, version, code, message, payload...) to a request, or null for none.
        protected virtual string[] Answer(string[] request)
        {
            lock (Requests)
            {
                Requests.Add(request);
                string reply = request[0][0] + (int.Parse(request[0].Substring(1)) + 1).ToString("00");
                switch (request[0])
                {
                    case "X00":
                        string payload = Latin1.GetString(Convert.FromBase64String(Field(request, 2)));
                        return new[] { reply, Field(request, 1), "000000", "OK", Convert.ToBase64String(Latin1.GetBytes(payload)) };
                }
                return new[] { reply, Field(request, 1), "100004", "UNSUPPORTED TRANSACTION" };
            }
        }

        public static string Field(string[] fields, int index)
        {
            return index < fields.Length ? fields[index] : "";
        }
    }
}
