/*
 * Describes the HID interfaces a product exposes: Support(pid) replaces USBportData with one
 * usbport entry per interface, and only the id "B522" yields an entry.
 */
using System.Collections.Generic;

namespace TortaVik.Product
{
    public class ClassPROSupport
    {
        public class usbport
        {
            public int ID;
            public int InputBufferSize;
            public int OutputBufferSize;
            public int FeaturBeufferSize;
            public string UsagePagex16;
            public string Usagex16;
        }

        public struct ColorPoint
        {
        }

        public List<usbport> USBportData = new List<usbport>();

        // 產品的 HID 介面 (與 ClassUSBOnline.USBHID_port 逐項比對)
        public void Support(string pid)
        {
            // A fresh list on every call, so an unknown id, null included, leaves USBportData
            // empty rather than keeping the previous product's entries.
            USBportData = new List<usbport>();
            if (pid == "B522")
            {
                // Feature 9 = 00 cmd … SCE, Output 1025 = 00 + 512 像素 (RGB565), Input 8 = 00 Nf Ef Br Sp Di …
                USBportData.Add(new usbport { ID = 0, InputBufferSize = 8, OutputBufferSize = 1025, FeaturBeufferSize = 9, UsagePagex16 = "FF00", Usagex16 = "0001" });
            }
        }
    }
}
