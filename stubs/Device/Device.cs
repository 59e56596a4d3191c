// Stand-in for the phone and its native plug-in: the QR scanner, NFC, the Bluetooth battle
// plate, hardware status, the shop jump and pay. Like the plug-in, it answers by sending
// messages to the InternalMsgManager object (UnitySendMessage), delivered on the next frame.
// The console (or a test) gives it what a real phone would read: a QR code, an NFC tag, a top
// put on the plate. A pay call is never paid.
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Stubs
{
    public static class Device
    {
        const string Receiver = "InternalMsgManager";
        static readonly Queue<string[]> outbox = new Queue<string[]>();
        static string pendingQR, pendingNfc;
        static bool qrOpen, nfcOpen, bleScanning;
        /// <summary>Bluetooth plate switched on and in reach.</summary>
        public static bool plateOn;
        /// <summary>Bit 0 NFC, bit 1 Bluetooth, as GetHardwareStatus reports them.</summary>
        public static string hardwareStatus = "3";
        /// <summary>The plate firmware's frame cipher; the host wires it to the game's AES.</summary>
        public static Func<string, string> bleEncrypt = s => s;
        /// <summary>Everything the device was asked to do, in order.</summary>
        public static readonly List<string> log = new List<string>();
        public static Action<string> output = s => Console.WriteLine("[device] " + s);

        public static void Record(string what) { log.Add(what); output(what); }

        static void UnitySendMessage(string method, string arg) { outbox.Enqueue(new[] { method, arg }); }

        internal static void Deliver()
        {
            while (outbox.Count > 0)
            {
                string[] m = outbox.Dequeue();
                GameObject go = GameObject.Find(Receiver);
                if (go != null) go.SendMessage(m[0], m[1]);
            }
        }

        // ---- what the console or a test does with the phone ----

        /// <summary>The next QR scan reads this code, or the open scan reads it now.</summary>
        public static void ScanQR(string code)
        {
            if (qrOpen) { qrOpen = false; UnitySendMessage("GetQRString", code); }
            else pendingQR = code;
        }

        /// <summary>An NFC tag held to the phone: read now if a scan is open, else by the next scan.</summary>
        public static void ReadNfc(string id)
        {
            if (nfcOpen) UnitySendMessage("GetNfcId", id);
            else pendingNfc = id;
        }

        public static void Plate(bool on)
        {
            plateOn = on;
            if (on && bleScanning) { bleScanning = false; UnitySendMessage("GetBleStatus", "true"); }
            else if (!on) UnitySendMessage("GetBleStatus", "false");
        }

        /// <summary>A top put on the plate: the plate reports its tag in an encrypted frame.</summary>
        public static void PlateTop(string nfcId)
        {
            string frame = ("5504" + "00" + nfcId.PadLeft(8, '0')).PadRight(32, '0');
            UnitySendMessage("GetBleStatus", "nfcstatus" + bleEncrypt(frame));
        }

        // ---- what the game asks of the phone ----

        internal static object Call(string method, object[] args)
        {
            string arg = args.Length > 0 ? string.Join(",", args) : "";
            switch (method)
            {
                case "StartQRScan":
                    Record("QR scan open");
                    if (pendingQR != null) { UnitySendMessage("GetQRString", pendingQR); pendingQR = null; }
                    else qrOpen = true;
                    return null;
                case "StartNFCScan":
                    nfcOpen = true;
                    if (pendingNfc != null) { UnitySendMessage("GetNfcId", pendingNfc); pendingNfc = null; }
                    return null;
                case "StopNFCScan":
                    nfcOpen = false;
                    return null;
                case "GetHardwareStatus":
                    UnitySendMessage("GetHardwareStatus", hardwareStatus);
                    return null;
                case "StartBleScan":
                    Record("plate scan");
                    if (plateOn) UnitySendMessage("GetBleStatus", "true");
                    else bleScanning = true;
                    return null;
                case "StopBleScan":
                    bleScanning = false;
                    return null;
                case "DisconnectBle":
                    // the plug-in reports the link it dropped, as it does a lost plate
                    Record("plate disconnect");
                    UnitySendMessage("GetBleStatus", "false");
                    return null;
                case "SendBleCommand":
                    Record("plate command " + arg);
                    return null;
                case "TryAccessShopItem":
                    Record("shop item " + arg);
                    return true;
                case "GetMyAlipayAppPay":
                case "GetMyWechatAppPay":
                    Record("pay " + method.Substring(5, method.Length - 11) + " order " + args[0] + ": not paid");
                    return null;
                default:
                    Record(method + (arg.Length > 0 ? " " + arg : ""));
                    return null;
            }
        }
    }
}
