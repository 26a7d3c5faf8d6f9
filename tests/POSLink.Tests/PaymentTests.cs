/*
 * Runs payment transactions end to end against a freshly started Terminal over TCP and checks two
 * things: the parsed PaymentResponse and the raw fields the Terminal recorded in its Requests
 * list. Request fills the fields every test shares: tender, transaction type, amount and the ECR
 * reference "77". Run assigns the request and calls ProcessTrans, which works on whichever request
 * was assigned last. Each test opens its TempDir before the Terminal, so the working directory is
 * switched first and restored last.
 */
using System;
using System.IO;
using System.Linq;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    [Collection("cwd")]
    public class PaymentTests
    {
        /// <summary>
        /// Names are not checked here. A name the Parse methods reject or cannot map passes through
        /// as its number, and ProcessTrans later reports it as a pack error instead of throwing.
        /// </summary>
        private static PaymentRequest Request(string tender, string trans, string amount)
        {
            PaymentRequest request = new PaymentRequest();
            request.TenderType = request.ParseTenderType(tender);
            request.TransType = request.ParseTransType(trans);
            request.Amount = amount;
            // The fixed reference comes back in the response ExtData and goes out as field 5 of
            // the sent message, so tests can find it at both ends.
            request.ECRRefNum = "77";
            return request;
        }

        /// <summary>
        /// ProcessTransResult carries only the outcome code and message; response fields are read
        /// afterwards from pos.PaymentResponse.
        /// </summary>
        private static ProcessTransResult Run(PosLink pos, PaymentRequest request)
        {
            pos.PaymentRequest = request;
            return pos.ProcessTrans();
        }

        [Fact]
        public void CreditSaleOverTcp()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                PaymentRequest request = Request("CREDIT", "SALE", "1000");
                // Each optional value set here is looked for in the outgoing message below. The
                // tip joins the amount in field 3, the zip goes to field 6, and the table, MID and
                // extra charge items go into field 10 as KEY=value text.
                request.TipAmt = "150";
                request.Zip = "30301";
                request.Restaurant.TableNumber = "12";
                request.HostCredentialInfo.MID = "M42";
                request.AutoRentalInfo.ExtraChargeItems = new[] { new ExtraChargeItem { ItemType = "1", ExtraChargeAmount = "300" } };
                Assert.Equal("SUCC", Run(pos, request).Msg);
                PaymentResponse response = pos.PaymentResponse;
                Assert.Equal("000000", response.ResultCode);
                Assert.Equal("OK", response.ResultTxt);
                // The approved amount is the 1000 sale plus the 150 tip: 1000 + 150 = 1150.
                Assert.Equal("1150", response.ApprovedAmount);
                Assert.Equal("00", response.HostCode);
                Assert.Equal("APPROVAL", response.HostResponse);
                // The auth code is not a fixed value, so only its length is pinned.
                Assert.Equal(6, response.AuthCode.Length);
                // On a freshly started Terminal this first sale is expected to get reference 1.
                Assert.Equal("1", response.RefNum);
                Assert.Equal("************1111", response.BogusAccountNum);
                Assert.Equal("01", response.CardType);
                Assert.Equal("Y", response.AvsResponse);
                // ExtData is XML-style text, so single elements are matched with Contains rather
                // than comparing the whole string.
                Assert.Contains("<ECRRefNum>77</ECRRefNum>", response.ExtData);
                Assert.Contains("<TipAmount>150</TipAmount>", response.ExtData);
                Assert.Contains("<CARDBIN>411111</CARDBIN>", response.ExtData);
                Assert.Equal("H1", response.PaymentTransInfo.HRef);
                Assert.Equal("TEST CARD", response.PaymentEmvTag.AppLabel);
                Assert.Equal("12", response.Restaurant.TableNumber);
                // Requests holds each message the Terminal received, split into its fields; Last()
                // is the sale just sent.
                string[] sent = terminal.Requests.Last();
                // Field 0 is the command (T00 for this credit sale) and field 1 the same fixed
                // string report requests carry. Field 2 is the transaction code, 01 for SALE as in
                // PaymentCodes. Field 3 joins amount and tip with the ASCII unit separator 0x1F.
                Assert.Equal(new[] { "T00", "1.28", "01", "1000\u001f150" }, sent.Take(4).ToArray());
                // Field 4 is skipped here; EachOtherTender reads the EBT type from it.
                Assert.Equal("77", sent[5]);
                Assert.Equal("30301", sent[6]);
                Assert.Contains("TABLE=12", sent[10]);
                Assert.Contains("MID=M42", sent[10]);
                Assert.Contains("EXTRACHARGEITEMS=1,300", sent[10]);
            }
        }

        /// <summary>
        /// Each row gives tender and trans names, extra ExtData XML to send, the expected command,
        /// the expected sub-field 3 of field 4 (null skips that check), and a fragment the response
        /// ExtData must contain. An empty fragment always passes Contains. A plain EBT sale sends
        /// an empty EBT type, while the voucher XML turns it into V.
        /// </summary>
        [Theory]
        [InlineData("EBT_FOODSTAMP", "SALE", "", "T04", "F", "<EBTType>F</EBTType>")]
        [InlineData("EBT_CASHBENEFIT", "WITHDRAWAL", "", "T04", "C", "<EBTType>C</EBTType>")]
        [InlineData("EBT", "SALE", "<EBTFoodStampVoucher>T</EBTFoodStampVoucher><VoucherNum>V42</VoucherNum>", "T04", "V", "<VoucherNum>V42</VoucherNum>")]
        [InlineData("EBT", "SALE", "", "T04", "", "")]
        [InlineData("LOYALTY", "REDEEM", "", "T08", "", "")]
        [InlineData("CASH", "SALE", "", "T10", null, "")]
        [InlineData("CHECK", "SALE", "<CheckSaleType>V</CheckSaleType><CheckNum>1001</CheckNum>", "T12", null, "<CheckNum>1001</CheckNum>")]
        public void EachOtherTender(string tender, string trans, string ext, string command, string ebtType, string extData)
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                PaymentRequest request = Request(tender, trans, "2000");
                // Most rows send an empty ExtData; only the voucher and check rows add XML
                // elements.
                request.ExtData = ext;
                Assert.Equal("SUCC", Run(pos, request).Msg);
                PaymentResponse response = pos.PaymentResponse;
                Assert.Equal("000000", response.ResultCode);
                Assert.Equal("2000", response.ApprovedAmount);
                Assert.Contains(extData, response.ExtData);
                string[] sent = terminal.Requests.Last();
                Assert.Equal(command, sent[0]);
                // Both SALE and REDEEM expect 01, so field 2 depends on the trans name only, while
                // the tender picks the command in field 0.
                Assert.Equal(PaymentCodes[trans], sent[2]);
                if (ebtType != null)
                {
                    // Appending three separators before splitting guarantees at least four parts,
                    // so index 3 always exists. A field "A" becomes A, "", "", "" and gives "",
                    // while "A␟B␟C␟F" gives F.
                    Assert.Equal(ebtType, (sent[4] + "\u001f\u001f\u001f").Split('\u001f')[3]);
                }
                if (tender.StartsWith("EBT"))
                {
                    // EBT tenders report the balance left from 100000: 100000 − 2000 = 98000,
                    // turned into the string form the response uses.
                    Assert.Equal("" + (100000 - 2000), response.RemainingBalance);
                }
            }
        }

        /// <summary>
        /// Maps a trans name to the code expected in field 2. A trans missing from this table would
        /// throw KeyNotFoundException in EachOtherTender, so every row uses one of these three
        /// keys.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> PaymentCodes = new System.Collections.Generic.Dictionary<string, string>
        {
            { "SALE", "01" }, { "WITHDRAWAL", "07" }, { "REDEEM", "01" },
        };

        [Fact]
        public void VoidFindsTheOriginalByItsReference()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                // The original sale's RefNum is the only link the void carries back to it.
                Run(pos, Request("CREDIT", "SALE", "1000"));
                string refNum = pos.PaymentResponse.RefNum;
                // The void sends no amount; the 1000 approved below comes from the original sale.
                PaymentRequest voidRequest = Request("CREDIT", "VOID", "");
                voidRequest.OrigRefNum = refNum;
                Assert.Equal("SUCC", Run(pos, voidRequest).Msg);
                Assert.Equal("000000", pos.PaymentResponse.ResultCode);
                Assert.Equal("1000", pos.PaymentResponse.ApprovedAmount);
                // Field 5 carries the ECR reference first and the original reference as sub-field
                // 3, padded the same way as in EachOtherTender so index 3 exists.
                Assert.Equal(refNum, (terminal.Requests.Last()[5] + "\u001f\u001f\u001f").Split('\u001f')[3]);
                voidRequest = Request("CREDIT", "VOID", "");
                voidRequest.OrigRefNum = refNum;
                Run(pos, voidRequest);
                // Voiding the same reference again still completes the exchange, but the Terminal
                // answers with result code 100023 instead of 000000.
                Assert.Equal("100023", pos.PaymentResponse.ResultCode);
            }
        }

        [Fact]
        public void PackErrorsAreReportedBeforeAnythingIsSent()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                PaymentRequest request = Request("CREDIT", "SALE", "1");
                // -1 is the value Parse returns for an unknown name, and it gives NOT SET. A name
                // that parses but is not accepted for payments gives INVALID instead.
                request.TenderType = -1;
                Assert.Equal("POSLINK PACK ERROR: TENDER TYPE NOT SET", Run(pos, request).Msg);
                request = Request("CREDIT", "SALE", "1");
                request.TransType = -1;
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE NOT SET", Run(pos, request).Msg);
                Assert.Equal("POSLINK PACK ERROR: TENDER TYPE INVALID", Run(pos, Request("ALL", "SALE", "1")).Msg);
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE INVALID", Run(pos, Request("CREDIT", "SETUP", "1")).Msg);
                request = Request("EBT_FOODSTAMP", "SALE", "1");
                // The unclosed element makes ExtData unparsable, which is caught while packing.
                request.ExtData = "<EBTFoodStampVoucher>T";
                Assert.Equal("POSLINK PACK ERROR: XML FORMAT ERROR", Run(pos, request).Msg);
                request = Request("CREDIT", "SALE", "1");
                // The folder "missing" is never created inside the fresh TempDir, so the signature
                // path does not exist.
                request.SigSavePath = Path.Combine(dir.Path, "missing");
                Assert.Equal("POSLINK PACK ERROR: PATH ERROR", Run(pos, request).Msg);
                // None of the failed requests reached the Terminal, so every check above happens
                // while packing, before anything is sent.
                Assert.Empty(terminal.Requests);
                // Calling ProcessTrans again without a new request reuses the last one (the
                // missing path), which fails again.
                Assert.Equal(ProcessTransResultCode.ERROR, pos.ProcessTrans().Code);
            }
        }

        [Fact]
        public void SignatureIsSavedWithItsPicture()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                string[] names = new string[2];
                // Two rounds show that each sale's signature gets its own file name.
                for (int i = 0; i < 2; i++)
                {
                    PaymentRequest request = Request("CREDIT", "SALE", "1000");
                    request.TransactionBehavior.SignatureCaptureFlag = "1";
                    request.SigSavePath = dir.Path;
                    Assert.Equal("SUCC", Run(pos, request).Msg);
                    names[i] = pos.PaymentResponse.SigFileName;
                    // The file named SigFileName holds the signature text the Terminal sent. A
                    // second file with ".PNG" appended holds the picture, recognised by the PNG
                    // signature bytes 0x89 'P' 'N' 'G'.
                    Assert.StartsWith("10,10^20,15", File.ReadAllText(Path.Combine(dir.Path, names[i])));
                    byte[] png = File.ReadAllBytes(Path.Combine(dir.Path, names[i]) + ".PNG");
                    Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
                }
                // Distinct names mean the second save does not overwrite the first.
                Assert.NotEqual(names[0], names[1]);
            }
        }

        [Fact]
        public void AdditionalResponseDataFillsAddlRspData()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                PaymentRequest request = Request("CREDIT", "SALE", "1000");
                // Each of the three properties receives a different value, so a mix-up between
                // them would fail one of the checks.
                request.TransactionBehavior.AddlRspDataFlag = "1";
                Run(pos, request);
                Assert.Equal("V0", pos.PaymentResponse.AddlRspData.ACI);
                Assert.Equal("V13", pos.PaymentResponse.AddlRspData.TrnmsnDateTime);
                Assert.Equal("V24", pos.PaymentResponse.AddlRspData.EMVTags);
            }
        }
    }
}
