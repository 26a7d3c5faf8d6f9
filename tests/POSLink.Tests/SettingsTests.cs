/*
 * Covers the name tables behind the Parse methods and the two ini files that CommSetting.saveFile
 * and LogManagement.saveFile write into the working directory, which TempDir points at a fresh
 * folder. Each ini test then shows that a new PosLink with nothing assigned picks its file up: the
 * comm settings reach the Terminal, and the log settings produce a log file.
 */
using System.IO;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    [Collection("cwd")]
    public class SettingsTests
    {
        [Fact]
        public void ParseMethodsFollowTheNameTables()
        {
            PaymentRequest payment = new PaymentRequest();
            Assert.Equal(1, payment.ParseTenderType("CREDIT"));
            Assert.Equal(9, payment.ParseTenderType("EBT"));
            Assert.Equal(2, payment.ParseTransType("SALE"));
            // Unknown names give -1, the value PaymentTests sets by hand to get the NOT SET pack
            // errors.
            Assert.Equal(-1, payment.ParseTransType("NOSUCHNAME"));
            ReportRequest report = new ReportRequest();
            Assert.Equal(2, report.ParseTransType("LOCALDETAILREPORT"));
            Assert.Equal(3, report.ParseEDCType("CHECK"));
            Assert.Equal(1, report.ParseCardType("VISA"));
            Assert.Equal(3, report.ParsePaymentType("RETURN"));
        }

        [Fact]
        public void CommSettingSaveFileWritesCommsettingIni()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                CommSetting setting = new CommSetting();
                setting.CommType = "TCP";
                setting.DestIP = "127.0.0.1";
                setting.DestPort = "" + terminal.TcpPort;
                // An empty TimeOut is still written as a key with no value. Removing \r lets the
                // "TIMEOUT=" plus line end check pass with either line ending.
                setting.TimeOut = "";
                setting.saveFile();
                string ini = File.ReadAllText("commsetting.ini");
                Assert.Contains("[COMMUNICATE]", ini);
                Assert.Contains("CommType=TCP", ini);
                Assert.Contains("PORT=" + terminal.TcpPort, ini);
                Assert.Contains("TIMEOUT=\n", ini.Replace("\r", ""));

                // No CommSetting is assigned to this PosLink, so reaching the Terminal shows the
                // settings were read from commsetting.ini.
                PosLink pos = new PosLink();
                PayloadRequest request = new PayloadRequest();
                request.Payload = "from the ini";
                pos.PayloadRequest = request;
                Assert.Equal("SUCC", pos.ProcessTrans().Msg);
            }
        }

        [Fact]
        public void LogManagementSaveFileWritesLogSettingIni()
        {
            using (TempDir dir = new TempDir())
            {
                LogManagement log = new LogManagement();
                // false is written as 0.
                log.LogSwitchMode = false;
                log.LogDays = 7;
                log.LogFilePath = dir.Path;
                log.saveFile();
                string ini = File.ReadAllText("LogSetting.ini");
                Assert.Contains("[LOGSETTING]", ini);
                Assert.Contains("LOGSWITCH=0", ini);
                Assert.Contains("LOGDAYS=7", ini);
                Assert.Contains("LOGFILEPATH=" + dir.Path, ini);

                log.LogSwitchMode = true;
                log.LogFilePath = Path.Combine(dir.Path, "logs");
                Directory.CreateDirectory(log.LogFilePath);
                log.saveFile();
                // Even a request that fails with a pack error writes exactly one POSLog file into
                // the configured folder, which is created beforehand.
                Assert.Equal("POSLINK PACK ERROR: REQUEST NOT SET", new PosLink().ProcessTrans().Msg);
                Assert.Single(Directory.GetFiles(log.LogFilePath, "POSLog*.txt"));
            }
        }
    }
}
