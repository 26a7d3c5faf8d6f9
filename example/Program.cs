/*
 * Runs one credit sale against a payment terminal: connection settings and amount come from the
 * command line with defaults, the request goes through PosLink.ProcessTrans, and the call result
 * and any response fields are printed.
 */
using System;
using POSLink;

// A credit sale: Example.exe [CommType] [IP or serial port] [port] [amount in cents]
class Program
{
    static void Main(string[] args)
    {
        CommSetting setting = new CommSetting();
        setting.CommType = args.Length > 0 ? args[0] : "TCP";
        setting.DestIP = args.Length > 1 ? args[1] : "127.0.0.1";
        // The second argument fills both fields, so it serves as an IP or a serial port name,
        // depending on CommType.
        setting.SerialPort = setting.DestIP;
        setting.DestPort = args.Length > 2 ? args[2] : "10009";
        setting.TimeOut = "60000";

        PaymentRequest request = new PaymentRequest();
        request.TenderType = request.ParseTenderType("CREDIT");
        request.TransType = request.ParseTransType("SALE");
        // The amount is a string in cents, so the default 1000 means 10.00.
        request.Amount = args.Length > 3 ? args[3] : "1000";
        request.ECRRefNum = "1";

        PosLink pos = new PosLink();
        pos.CommSetting = setting;
        pos.PaymentRequest = request;
        ProcessTransResult result = pos.ProcessTrans();
        Console.WriteLine("ProcessTrans: " + result.Code + " " + result.Msg);
        PaymentResponse response = pos.PaymentResponse;
        // Response fields print only when a response object exists.
        if (response != null)
        {
            Console.WriteLine("ResultCode: " + response.ResultCode);
            Console.WriteLine("ResultTxt: " + response.ResultTxt);
            Console.WriteLine("ApprovedAmount: " + response.ApprovedAmount);
            Console.WriteLine("AuthCode: " + response.AuthCode);
            Console.WriteLine("RefNum: " + response.RefNum);
        }
        pos.Dispose();
        Environment.Exit(0);
    }
}
