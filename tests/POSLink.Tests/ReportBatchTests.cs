/*
 * Checks report and batch transactions against the payments the Terminal has recorded. Pay runs a
 * payment and fails unless ProcessTrans returns SUCC, using the amount as its ECR reference so
 * records can be told apart later. Report and Batch build a ReportRequest or BatchRequest, run it
 * through the same PosLink and return the matching response. Each test follows the same order:
 * payments, then reports on what was recorded, then a batch operation, then reports again to see
 * what the batch changed.
 */
using System.Linq;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    [Collection("cwd")]
    public class ReportBatchTests
    {
        private static void Pay(PosLink pos, string trans, string amount, string tender = "CREDIT")
        {
            PaymentRequest request = new PaymentRequest();
            request.TenderType = request.ParseTenderType(tender);
            request.TransType = request.ParseTransType(trans);
            request.Amount = amount;
            // Using the amount as the ECR reference lets a detail record be traced to its payment;
            // the 500 return shows ECRRefNum 500.
            request.ECRRefNum = amount;
            pos.PaymentRequest = request;
            Assert.Equal("SUCC", pos.ProcessTrans().Msg);
        }

        /// <summary>
        /// The filter runs after the common fields are set, so it can add or overwrite search
        /// fields before the request is assigned to pos.
        /// </summary>
        private static ReportResponse Report(PosLink pos, string trans, string edc, string record, System.Action<ReportRequest> filter = null)
        {
            ReportRequest request = new ReportRequest();
            request.TransType = request.ParseTransType(trans);
            request.EDCType = request.ParseEDCType(edc);
            request.RecordNum = record;
            if (filter != null)
            {
                filter(request);
            }
            pos.ReportRequest = request;
            Assert.Equal("SUCC", pos.ProcessTrans().Msg);
            return pos.ReportResponse;
        }

        private static BatchResponse Batch(PosLink pos, string trans, string edc = "ALL")
        {
            BatchRequest request = new BatchRequest();
            request.TransType = request.ParseTransType(trans);
            request.EDCType = request.ParseEDCType(edc);
            // Every batch call sends the same SAFIndicator value.
            request.SAFIndicator = "2";
            pos.BatchRequest = request;
            Assert.Equal("SUCC", pos.ProcessTrans().Msg);
            return pos.BatchResponse;
        }

        [Fact]
        public void LocalReportsGiveTotalsAndRecordsAndBatchCloseEmptiesThem()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                Pay(pos, "SALE", "1000");
                Pay(pos, "SALE", "2000");
                Pay(pos, "RETURN", "500");

                // Two sales and a return are all credit, so every total below falls under the
                // credit columns.
                ReportResponse total = Report(pos, "LOCALTOTALREPORT", "ALL", "");
                Assert.Equal("ALL", total.EDCType);
                Assert.Equal("3", total.CreditCount);
                // The return is subtracted from the amount but still counted: 1000 + 2000 − 500 =
                // 2500 across 3 transactions.
                Assert.Equal("2500", total.CreditAmount);
                Assert.Equal("0", total.DebitCount);
                Assert.Equal("0", total.CHECKAmount);
                // With EDC CREDIT only three fields are sent, and only credit totals come back
                // filled. DebitCount is "" here, but it was "0" in the ALL report.
                total = Report(pos, "LOCALTOTALREPORT", "CREDIT", "");
                Assert.Equal(new[] { "R00", "1.28", "01" }, terminal.Requests.Last());
                Assert.Equal("CREDIT", total.EDCType);
                Assert.Equal("2500", total.CreditAmount);
                Assert.Equal("", total.DebitCount);

                // Record numbers start at 0 and follow payment order: record 0 is the first sale
                // and record 2 is the 500 return.
                ReportResponse detail = Report(pos, "LOCALDETAILREPORT", "ALL", "2");
                Assert.Equal("3", detail.TotalRecord);
                Assert.Equal("2", detail.RecordNumber);
                Assert.Equal("RETURN", detail.PaymentType);
                Assert.Equal("CREDIT", detail.EDCType);
                Assert.Equal("500", detail.ApprovedAmount);
                Assert.Equal("500", detail.ECRRefNum);
                Assert.Equal("************1111", detail.BogusAccountNum);
                // HRef and Tc are derived from the record's own RefNum, so they are checked
                // against it rather than against fixed values.
                Assert.Equal("H" + detail.RefNum, detail.ReportTransInfo.HRef);
                Assert.Equal("AC" + detail.RefNum, detail.ReportEmvTag.Tc);
                Assert.Equal("Y", detail.AVSInformation.AVSApprovalCode);
                // Equal rather than Contains: the detail ExtData must hold exactly this one
                // element.
                Assert.Equal("<ORIGTIP>0</ORIGTIP>", detail.ExtData);
                Assert.Equal("SALE", Report(pos, "LOCALDETAILREPORT", "ALL", "0").PaymentType);

                // Closing the batch returns the same credit totals the local report showed before
                // the close.
                BatchResponse close = Batch(pos, "BATCHCLOSE");
                Assert.Equal("000000", close.ResultCode);
                Assert.Equal("3", close.CreditCount);
                Assert.Equal("2500", close.CreditAmount);
                Assert.Equal("0", close.DebitAmount);
                Assert.Equal("1", close.BatchNum);
                Assert.Equal("TID0001", close.TID);
                Assert.Equal(14, close.Timestamp.Length);

                // After the close, local totals drop to zero while the history report keeps the
                // 2500. A detail request for record 0 fails with 100023, the same code the second
                // void got.
                total = Report(pos, "LOCALTOTALREPORT", "ALL", "");
                Assert.Equal("0", total.CreditCount);
                Assert.Equal("0", total.CreditAmount);
                Assert.Equal("2500", Report(pos, "HISTORYREPORT", "ALL", "").CreditAmount);
                Assert.Equal("100023", Report(pos, "LOCALDETAILREPORT", "ALL", "0").ResultCode);
            }
        }

        [Fact]
        public void FilteredFailedAndHostDetailReportsAndBatchClearOfOneEdc()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                Pay(pos, "SALE", "1000");
                Pay(pos, "RETURN", "500");
                // A declined sale still gives SUCC from ProcessTrans, which is why Pay's check
                // passes; the decline shows up only in the failed report.
                Pay(pos, "SALE", Terminal.DeclinedAmount);
                Pay(pos, "SALE", "300", "DEBIT");

                // TotalRecord counts only records that match the filter: just the 1000 sale here.
                ReportResponse sale = Report(pos, "LOCALDETAILREPORT", "ALL", "0", r => { r.PaymentType = r.ParsePaymentType("SALE"); r.CardType = r.ParseCardType("VISA"); });
                Assert.Equal("1", sale.TotalRecord);
                Assert.Equal("1000", sale.ApprovedAmount);
                // Filters combine. The 1000 sale's auth code with the return's reference 500
                // matches no record, so the result text is NOT FOUND while ProcessTrans still
                // returns SUCC.
                Assert.Equal("NOT FOUND", Report(pos, "LOCALDETAILREPORT", "ALL", "0", r => { r.AuthCode = sale.AuthCode; r.ECRRefNum = "500"; }).ResultTxt);

                // The declined sale is found by its ECR reference, which Pay set to the declined
                // amount.
                ReportResponse failed = Report(pos, "LOCALFAILEDREPORT", "ALL", "0");
                Assert.Equal("1", failed.TotalRecord);
                Assert.Equal(Terminal.DeclinedAmount, failed.ECRRefNum);
                // The host detail report counts three records, one fewer than the four payments
                // made.
                Assert.Equal("3", Report(pos, "HOSTDETAILREPORT", "ALL", "0").TotalRecord);

                // Clearing only the CREDIT EDC drops the credit count to 0, while the debit sale
                // stays at 1.
                Assert.Equal("000000", Batch(pos, "BATCHCLEAR", "CREDIT").ResultCode);
                ReportResponse total = Report(pos, "LOCALTOTALREPORT", "ALL", "");
                Assert.Equal("0", total.CreditCount);
                Assert.Equal("1", total.DebitCount);
            }
        }

        [Fact]
        public void SafSummaryAndUpload()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                // With Offline set, the 700 sale is held in the SAF summary rather than in the
                // local totals.
                terminal.Offline = true;
                Pay(pos, "SALE", "700");
                ReportResponse summary = Report(pos, "SAFSUMMARYREPORT", "ALL", "");
                Assert.Equal("1", summary.CreditCount);
                Assert.Equal("700", summary.CreditAmount);
                // After the upload the SAF summary is empty and the 700 appears in the local
                // totals instead.
                BatchResponse upload = Batch(pos, "SAFUPLOAD");
                Assert.Equal("1", upload.SAFUploadedCount);
                Assert.Equal("700", upload.SAFUploadedAmount);
                Assert.Equal("0", upload.SAFFailedCount);
                Assert.Equal("0", Report(pos, "SAFSUMMARYREPORT", "ALL", "").CreditCount);
                Assert.Equal("700", Report(pos, "LOCALTOTALREPORT", "ALL", "").CreditAmount);
            }
        }

        [Fact]
        public void TransTypeNotSetOrUnknown()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                // A new ReportRequest has no TransType, which gives NOT SET rather than INVALID.
                pos.ReportRequest = new ReportRequest();
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE NOT SET", pos.ProcessTrans().Msg);
                ReportRequest report = new ReportRequest();
                // The value 8 is refused as INVALID by both report and batch requests.
                report.TransType = 8;
                pos.ReportRequest = report;
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE INVALID", pos.ProcessTrans().Msg);
                BatchRequest batch = new BatchRequest();
                batch.TransType = 8;
                pos.BatchRequest = batch;
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE INVALID", pos.ProcessTrans().Msg);
                // No pack failure reached the Terminal.
                Assert.Empty(terminal.Requests);
            }
        }
    }
}
