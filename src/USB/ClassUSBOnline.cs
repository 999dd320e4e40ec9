using System.Collections.Generic;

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

        public List<USBHID_port> USBHID_bc = new List<USBHID_port>();
        public int cID_bc;

        public void GetUSB_list()
        {
        }

        public void GetUSB_find(string pid)
        {
        }
    }
}
