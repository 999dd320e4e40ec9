/*
 * Wraps Win32 handles on one HID path: a synchronous handle for feature reports, an overlapped
 * write stream for bulk reports, and an overlapped read stream for input reports. Each Create
 * method closes the previous handle of its kind first, so a caller holds at most one of each. SCE
 * gives the checksum byte for 9-byte feature reports.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace TortaVik.USB
{
    public class ClassUSBPort
    {
        public class ProPortPath
        {
            public ProPortPath(int id, string path) { ID = id; Path = path; }
            public int ID { get; }
            public string Path { get; }
        }

        public List<ProPortPath> proPortPaths = new List<ProPortPath>();
        public bool bool_USBPort;
        public FileStream _UsbFileStream;
        public IntPtr intPtr_A = IntPtr.Zero;
        public FileStream fileStream_A;
        private SafeFileHandle handleF;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_SetFeature(SafeFileHandle HidDeviceObject, byte[] lpReportBuffer, int ReportBufferLength);
        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetFeature(SafeFileHandle HidDeviceObject, byte[] lpReportBuffer, int ReportBufferLength);

        // GENERIC_READ|GENERIC_WRITE, FILE_SHARE_READ|FILE_SHARE_WRITE, OPEN_EXISTING; 無裝置或非 Windows 回傳 null
        private static SafeFileHandle Open(string path, bool overlapped)
        {
            try
            {
                // 0x40000000 is FILE_FLAG_OVERLAPPED, which the streams opened with isAsync true
                // require; the feature handle is opened without it.
                SafeFileHandle h = CreateFile(path, 0xC0000000, 0x3, IntPtr.Zero, 3, overlapped ? 0x40000000u : 0, IntPtr.Zero);
                // An invalid handle is disposed and null returned, so callers only need to check
                // for null.
                if (!h.IsInvalid) return h;
                h.Dispose();
            }
            catch (Exception) { }
            return null;
        }

        public bool CreateF(string path)
        {
            CloseCreateF();
            handleF = Open(path, false);
            return handleF != null;
        }
        public void CloseCreateF()
        {
            handleF?.Dispose();
            handleF = null;
        }
        /// <summary>
        /// Uses this instance's own proPortPaths, a separate list from ClassII_USBPort's.
        /// </summary>
        public bool CreateF_II(int index)
        {
            if (proPortPaths.Count <= index) return false;
            return CreateF(proPortPaths[index].Path);
        }

        public bool CreateI(string path)
        {
            CloseCreateI();
            SafeFileHandle h = Open(path, true);
            if (h == null) return false;
            // A 1-byte buffer lets each Write of a full report pass straight to the device.
            _UsbFileStream = new FileStream(h, FileAccess.Write, 1, true);
            return true;
        }
        public void CloseCreateI()
        {
            _UsbFileStream?.Dispose();
            _UsbFileStream = null;
        }

        public bool CreatePort_A(string path)
        {
            ClosePort_A();
            SafeFileHandle h = Open(path, true);
            if (h == null) return false;
            // The raw value of the handle owned by fileStream_A; it is valid only until
            // ClosePort_A, which resets it to zero.
            intPtr_A = h.DangerousGetHandle();
            fileStream_A = new FileStream(h, FileAccess.Read, 1, true);
            return true;
        }
        public void ClosePort_A()
        {
            fileStream_A?.Dispose();
            fileStream_A = null;
            intPtr_A = IntPtr.Zero;
        }

        // 送出指令 (SetFeature) 再讀回回覆 (GetFeature); 失敗時回傳全 0
        public byte[] GetFeature(byte[] report)
        {
            // Callers cannot tell a failure from an all-zero reply; Feature returns the success
            // flag.
            byte[] buf = new byte[report.Length];
            Feature(report, buf);
            return buf;
        }
        internal bool Feature(byte[] report, byte[] buf)
        {
            // The reply is read only after the command was accepted; buf's length sets how much is
            // read.
            if (!SetFeature(report)) return false;
            try
            {
                return HidD_GetFeature(handleF, buf, buf.Length);
            }
            catch (Exception) { return false; }
        }
        public bool SetFeature(byte[] report)
        {
            // CreateF must have succeeded first; otherwise this returns false.
            if (handleF == null) return false;
            try
            {
                return HidD_SetFeature(handleF, report, report.Length);
            }
            catch (Exception) { return false; }
        }

        // byte 8 = ~(byte 0 + … + byte 7)
        public byte SCE(byte[] report)
        {
            // Only bytes 0 to 7 are summed, and the cast keeps the low 8 bits, e.g. 0x50 + 0xFF =
            // 0x14F gives 0xB0.
            int sum = 0;
            for (int i = 0; i < 8; i++) sum += report[i];
            return (byte)~sum;
        }
    }
}
