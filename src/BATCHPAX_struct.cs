/*
 * Holds one reply's values as public string fields with no logic; each field stays null until a
 * caller assigns it, and counts and amounts are kept as text too.
 */
namespace POSLink
{
	internal class BATCHPAX_struct
	{
		public string command;
		public string version;
		public string responseCode;
		public string responseMsg;
		public string hosts;
		public string TotalCount;
		public string TotalAmount;
		public string TimeStamp;
		public string TID;
		public string MID;
		public string linenumber;
		public string linemsg;
		public string SAFUploadedCount;
		public string SAFUploadedAmount;
		public string SAFFailedCount;
		public string SAFFailedTotal;
		public string SAFDeletedCount;
		public string SAFTotalAmount;
		public string SAFTotalCount;
		public string additional;
		public string TORResponseInfo;
	}
}
