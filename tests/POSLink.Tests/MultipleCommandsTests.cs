/*
 * Tests sending a payment, a manage and a report request together as one multiple-commands
 * exchange, then reading their responses back by position. ThreeRequests builds the set in the
 * order sale, INIT, local total report, and the responses are fetched with indexes 0, 1 and 2 in
 * that same order. The terminal records each sub-request on its own, and the log is checked for
 * the decoded wrapper messages.
 */
using System.IO;
using System.Linq;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    [Collection("cwd")]
    public class MultipleCommandsTests
    {
        /// <summary>
        /// A credit sale of 1200, an INIT and a local total report over all EDC types, added in
        /// that order; the order fixes the index of each response.
        /// </summary>
        private static MultipleCommandsRequest ThreeRequests()
        {
            PaymentRequest payment = new PaymentRequest();
            payment.TenderType = payment.ParseTenderType("CREDIT");
            payment.TransType = payment.ParseTransType("SALE");
            payment.Amount = "1200";
            ManageRequest manage = new ManageRequest();
            manage.TransType = manage.ParseTransType("INIT");
            ReportRequest report = new ReportRequest();
            report.TransType = report.ParseTransType("LOCALTOTALREPORT");
            report.EDCType = report.ParseEDCType("ALL");
            MultipleCommandsRequest request = new MultipleCommandsRequest();
            request.Add(payment);
            request.Add(manage);
            request.Add(report);
            return request;
        }

        /// <summary>
        /// Runs once over TCP and once over HTTP.
        /// </summary>
        [Theory]
        [InlineData("TCP")]
        [InlineData("HTTP")]
        public void PaymentManageAndReportInOneExchange(string commType)
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, commType, "10000");
                LogManagement log = new LogManagement();
                log.LogFilePath = dir.Path;
                pos.LogManageMent = log;
                pos.MultipleCommandsRequest = ThreeRequests();
                Assert.Equal("SUCC", pos.ProcessTrans().Msg);
                MultipleCommandsResponse response = pos.MultipleCommandsResponse;
                Assert.Equal(3, response.Count);
                Assert.Equal("1200", response.GetAsPaymentResponse(0).ApprovedAmount);
                Assert.Equal(Terminal.SerialNumber, response.GetAsManageResponse(1).SN);
                // The report in the same exchange already counts the sale made just before it: one
                // credit for 1200.
                Assert.Equal("1", response.GetAsReportResponse(2).CreditCount);
                Assert.Equal("1200", response.GetAsReportResponse(2).CreditAmount);
                // The terminal saw the three sub-requests as T00, A00 and R00, in the order they
                // were added, not as one request.
                Assert.Equal(new[] { "T00", "A00", "R00" }, terminal.Requests.Select(r => r[0]).ToArray());
                string text = File.ReadAllText(Directory.GetFiles(dir.Path, "POSLog*.txt")[0]);
                // The decoded log line shows the wrapper: M00, version 1.28, then the first
                // sub-frame starting with STX as [02] and T00. The reply comes back as M01.
                Assert.Contains("Send Message After Decode =M00[1c]1.28[1c][02]T00", text);
                Assert.Contains("Receive Message After Decode =M01", text);
                // "AlQw" begins the base64 of a sub-request "[02]T0...": the raw frame is logged masked.
                Assert.DoesNotContain("AlQw", text);
            }
        }

        [Fact]
        public void SubReplyThatCannotBeUnpackedIsAnUnpackError()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                terminal.CorruptSubReply = 1;
                pos.MultipleCommandsRequest = ThreeRequests();
                ProcessTransResult result = pos.ProcessTrans();
                Assert.Equal(ProcessTransResultCode.ERROR, result.Code);
                Assert.Equal("POSLINK UNPACK ERROR", result.Msg);
            }
        }
    }
}
