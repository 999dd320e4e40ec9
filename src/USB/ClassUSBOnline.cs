/*
 * Lists the local HID interfaces through HidSharp, then keeps those of one product ID. GetUSB_list
 * must run first, because GetUSB_find filters only the list it left. A device that fails to report
 * its details is skipped rather than ending the scan.
 */
using HidSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TortaVik.USB
{
    public class ClassUSBOnline
    {
        public class USBHID_port
        {
            public string PID { get; set; }
            public string DevicePath { get; set; }
            public int _InputBufferSize { get; set; }
            public int _OutputBufferSize { get; set; }
            public int _FeaturBeufferSize { get; set; }
            public string UsagePagex16 { get; set; }
            public string Usagex16 { get; set; }
        }

        private List<USBHID_port> USBHID_list = new List<USBHID_port>();
        public List<USBHID_port> USBHID_bc = new List<USBHID_port>();
        public int cID_bc;

        // 目前連接的 HID 介面 (路徑, PID, 報告長度, Usage)
        public void GetUSB_list()
        {
            List<USBHID_port> list = new List<USBHID_port>();
            try
            {
                foreach (HidDevice d in DeviceList.Local.GetHidDevices())
                {
                    try
                    {
                        uint usage = 0;
                        // The first usage of the first device item; the high 16 bits are the usage
                        // page and the low 16 the usage. If the descriptor cannot be read, both
                        // show as "0000".
                        try { usage = d.GetReportDescriptor().DeviceItems.First().Usages.GetAllValues().FirstOrDefault(); }
                        catch (Exception) { }
                        list.Add(new USBHID_port
                        {
                            PID = d.ProductID.ToString("X4"),
                            DevicePath = d.DevicePath,
                            _InputBufferSize = d.GetMaxInputReportLength(),
                            _OutputBufferSize = d.GetMaxOutputReportLength(),
                            _FeaturBeufferSize = d.GetMaxFeatureReportLength(),
                            UsagePagex16 = (usage >> 16).ToString("X4"),
                            Usagex16 = (usage & 0xFFFF).ToString("X4")
                        });
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
            // The list is replaced as a whole, so a failed enumeration leaves an empty or partial
            // list.
            USBHID_list = list;
        }

        // 產品的介面放入 USBHID_bc; cID_bc = 裝置數 (同一介面的 col 集合只算一次)
        public void GetUSB_find(string pid)
        {
            // PIDs are formatted as uppercase "X4", and the comparison ignores case, so "b522"
            // matches too.
            USBHID_bc = USBHID_list.FindAll(x => string.Equals(x.PID, pid, StringComparison.OrdinalIgnoreCase));
            // Removes "&col" with its hex digits and any "&" plus four hex digits just before a
            // '#', so paths that differ only in, say, &col01 and &col02 count as one device.
            cID_bc = USBHID_bc.Select(x => Regex.Replace(x.DevicePath.ToLower(), @"&col[0-9a-f]+|&[0-9a-f]{4}(?=#)", "")).Distinct().Count();
        }
    }
}
