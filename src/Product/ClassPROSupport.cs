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

        public void Support(string pid)
        {
        }
    }
}
