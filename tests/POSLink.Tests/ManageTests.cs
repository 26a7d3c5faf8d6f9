using System;
using System.IO;
using System.Linq;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other; several tests here use
    /// paths relative to the current directory, such as logo.png and img.
    /// </summary>
    [Collection("cwd")]
    public class ManageTests
    {
        /// <summary>
        /// Builds a request that holds only a trans type, taken from its name through
        /// ParseTransType; callers set the command's other fields afterwards.
        /// </summary>
        private static ManageRequest Request(string trans)
        {
            ManageRequest request = new ManageRequest();
            request.TransType = request.ParseTransType(trans);
            return request;
        }

        /// <summary>
        /// Replaces the request on the shared PosLink and runs it; the reply is read from
        /// pos.ManageResponse, so callers check it before the next Run.
        /// </summary>
        private static ProcessTransResult Run(PosLink pos, ManageRequest request)
        {
            pos.ManageRequest = request;
            return pos.ProcessTrans();
        }

        [Fact]
        public void InitReadsTheDeviceInformation()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                Assert.Equal("SUCC", Run(pos, Request("INIT")).Msg);
                // Requests.Last() is the latest request the terminal received, split into fields;
                // INIT goes out as command A00.
                Assert.Equal("A00", terminal.Requests.Last()[0]);
                // Model, line width and expiry are fixed literals, while the serial number is
                // checked against the terminal's constant.
                Assert.Equal("000000", pos.ManageResponse.ResultCode);
                Assert.Equal(Terminal.SerialNumber, pos.ManageResponse.SN);
                Assert.Equal("S300", pos.ManageResponse.ModelName);
                Assert.Equal("20", pos.ManageResponse.CharsPerLine);
                Assert.Equal("20301231", pos.ManageResponse.LicenseExpiry);
            }
        }

        [Fact]
        public void SetVarThenGetVar()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                ManageRequest set = Request("SETVAR");
                // CREDIT becomes the EDC code 01 in the request frame, as the expected field list
                // shows.
                set.EDCType = set.ParseEDCType("CREDIT");
                set.VarName = "tipPercentageOptions";
                set.VarValue = "5 10 15";
                set.VarName1 = "noTipSelection";
                set.VarValue1 = "Y";
                Assert.Equal("SUCC", Run(pos, set).Msg);
                // Fields go out as command, version 1.28 and EDC type, then each name followed by
                // its value, in the order they were set.
                Assert.Equal(new[] { "A04", "1.28", "01", "tipPercentageOptions", "5 10 15", "noTipSelection", "Y" }, terminal.Requests.Last());
                // The names are asked for in reverse order, so VarValue must hold noTipSelection's
                // Y and VarValue1 the tip options. Replies follow the order of the GETVAR names,
                // and the terminal keeps the values set above between requests.
                ManageRequest get = Request("GETVAR");
                get.VarName = "noTipSelection";
                get.VarName1 = "tipPercentageOptions";
                Run(pos, get);
                Assert.Equal("Y", pos.ManageResponse.VarValue);
                Assert.Equal("5 10 15", pos.ManageResponse.VarValue1);
            }
        }

        [Fact]
        public void ShowDialogGivesTheButtonAndAFailedCodeIsAResponse()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                ManageRequest request = Request("SHOWDIALOG");
                request.Title = "Continue?";
                request.Button1 = "Yes";
                request.Button2 = "No";
                Run(pos, request);
                Assert.Equal("1", pos.ManageResponse.ButtonNum);
                Assert.Equal("Yes", pos.ManageResponse.LabelSelected);
                // The terminal refuses a dialog without buttons with 100003 PARAMETER ERROR, yet
                // ProcessTrans still reports OK: a failure code from the terminal arrives as a
                // normal response and is read from ManageResponse.
                request = Request("SHOWDIALOG");
                request.Title = "No buttons";
                ProcessTransResult result = Run(pos, request);
                Assert.Equal(ProcessTransResultCode.OK, result.Code);
                Assert.Equal("100003", pos.ManageResponse.ResultCode);
                Assert.Equal("PARAMETER ERROR", pos.ManageResponse.ResultTxt);
            }
        }

        [Fact]
        public void GetSignatureReadsEveryPartAndSavesItsPicture()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                Assert.Equal("SUCC", Run(pos, Request("DOSIGNATURE")).Msg);
                // DOSIGNATURE succeeds without writing anything, so no img directory appears under
                // the current directory.
                Assert.False(Directory.Exists("img"));
                ManageRequest request = Request("GETSIGNATURE");
                request.SigSavePath = dir.Path;
                Assert.Equal("SUCC", Run(pos, request).Msg);
                // GETSIGNATURE has to fetch the signature in more than one A08 request before it
                // saves it.
                Assert.True(terminal.Requests.Count(r => r[0] == "A08") > 1);
                // The saved file, named by SigFileName inside SigSavePath, holds exactly the
                // signature text, and a non-empty picture sits next to it under the same name plus
                // .PNG.
                string file = Path.Combine(dir.Path, pos.ManageResponse.SigFileName);
                Assert.Equal(Terminal.Signature, File.ReadAllText(file));
                Assert.True(new FileInfo(file + ".PNG").Length > 0);

                request = Request("GETSIGNATURE");
                // A SigSavePath whose directory does not exist is rejected as a pack error with
                // PATH ERROR.
                request.SigSavePath = Path.Combine(dir.Path, "missing");
                Assert.Equal("POSLINK PACK ERROR: PATH ERROR", Run(pos, request).Msg);
            }
        }

        [Fact]
        public void ShowTextBoxSavesItsSignatureInSigSavePath()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                ManageRequest request = Request("SHOWTEXTBOX");
                request.Title = "Sign here";
                request.Button1 = "OK";
                // SignatureBox 1 asks for a signature along with the text box; SignStatus 1 and a
                // file saved as GETSIGNATURE saves one show that it was taken.
                request.SignatureBox = "1";
                request.SigSavePath = dir.Path;
                Assert.Equal("SUCC", Run(pos, request).Msg);
                Assert.Equal("1", pos.ManageResponse.ButtonNum);
                Assert.Equal("1", pos.ManageResponse.SignStatus);
                string file = Path.Combine(dir.Path, pos.ManageResponse.SigFileName);
                Assert.Equal(Terminal.Signature, File.ReadAllText(file));
                Assert.True(new FileInfo(file + ".PNG").Length > 0);
            }
        }

        [Fact]
        public void MacCalculationMacsTheDataWithTheKeyOfItsSlot()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                LogManagement log = new LogManagement();
                // The log goes into the temporary directory, so it can be searched for the card
                // data afterwards.
                log.LogFilePath = dir.Path;
                pos.LogManageMent = log;
                // The two inputs differ only in their last digit, so equal MACs would mean the
                // data had no effect.
                string[] data = { "4111111111111111", "4111111111111112" }, macs = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    ManageRequest request = Request("MACCALCULATION");
                    request.CustomMACInfo.Data = data[i];
                    request.CustomMACInfo.KeyType = "TAK";
                    request.CustomMACInfo.KeySlot = "1";
                    Assert.Equal("SUCC", Run(pos, request).Msg);
                    // The A84 frame carries the data, the key type and, after an empty field, the
                    // key slot.
                    Assert.Equal(new[] { "A84", "1.28", data[i], "TAK", "", "1" }, terminal.Requests.Last());
                    macs[i] = pos.ManageResponse.CustomMACData.Data;
                }
                // Each MAC is 16 characters long here.
                Assert.Equal(16, macs[0].Length);
                Assert.NotEqual(macs[0], macs[1]);
                // The [0] assumes at least one POSLog file exists; without one the indexer throws
                // and the test fails.
                Assert.DoesNotContain("4111111111111111", File.ReadAllText(Directory.GetFiles(dir.Path, "POSLog*.txt")[0]));
            }
        }

        [Fact]
        public void InputAccountIsReadAndMaskedInTheLog()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                LogManagement log = new LogManagement();
                log.LogFilePath = dir.Path;
                pos.LogManageMent = log;
                ManageRequest request = Request("INPUTACCOUNT");
                request.MagneticSwipeEntryFlag = "1";
                request.ManualEntryFlag = "1";
                Assert.Equal("SUCC", Run(pos, request).Msg);
                Assert.Equal("1", pos.ManageResponse.EntryMode);
                Assert.Equal("4111111111111111", pos.ManageResponse.PAN);
                // The PAN comes back whole in PAN and Track2Data, while MaskedPAN keeps only the
                // first six and last four digits: 4111111111111111 becomes 411111******1111.
                Assert.Equal(";4111111111111111=2512101?", pos.ManageResponse.Track2Data);
                Assert.Equal("411111******1111", pos.ManageResponse.MaskedPAN);
                Assert.Equal("TEST/CARD", pos.ManageResponse.CardHolderName);
                string text = File.ReadAllText(Directory.GetFiles(dir.Path, "POSLog*.txt")[0]);
                // The log shows control bytes as two hex digits in brackets: STX as [02], status
                // 0, FS as [1c], then the reply command A31. The full PAN must still be absent,
                // even though the response carries it.
                Assert.Contains("Receive Message =[02]0[1c]A31", text);
                Assert.DoesNotContain("4111111111111111", text);
            }
        }

        [Fact]
        public void UpdateImageSendsTheFileInChunks()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                byte[] image = new byte[10000];
                // Seed 5 makes the 10000 random bytes the same on every run.
                new Random(5).NextBytes(image);
                File.WriteAllBytes("logo.png", image);
                ManageRequest request = Request("UPDATEIMAGE");
                request.ImagePath = "logo.png";
                Assert.Equal("SUCC", Run(pos, request).Msg);
                // The image goes out as three A18 requests, and the terminal's reassembled
                // UploadedFile must match it byte for byte.
                Assert.Equal(3, terminal.Requests.Count(r => r[0] == "A18"));
                Assert.Equal(image, terminal.UploadedFile);
                request = Request("CHECKFILE");
                request.FileName = "logo.png";
                Run(pos, request);
                // Checksum is compared with the image's MD5 as uppercase hex with no separators:
                // BitConverter.ToString gives pairs like 0A-1B, and removing the dashes leaves
                // 0A1B.
                Assert.Equal(BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(image)).Replace("-", ""), pos.ManageResponse.Checksum);
                request = Request("UPDATEIMAGE");
                request.ImagePath = "missing.png";
                // A missing image file is a pack error with PATH ERROR.
                Assert.Equal("POSLINK PACK ERROR: PATH ERROR", Run(pos, request).Msg);
            }
        }

        [Fact]
        public void TransTypeNotSetOrUnknown()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
                // A request whose TransType was never set is refused, and so is the value 99.
                // Requests staying empty shows that neither reached the terminal.
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE NOT SET", Run(pos, new ManageRequest()).Msg);
                ManageRequest request = new ManageRequest();
                request.TransType = 99;
                Assert.Equal("POSLINK PACK ERROR: TRANS TYPE INVALID", Run(pos, request).Msg);
                Assert.Empty(terminal.Requests);
            }
        }
    }
}
