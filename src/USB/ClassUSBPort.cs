using System;
using System.Collections.Generic;
using System.IO;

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

        public bool CreateF(string path) { return false; }
        public void CloseCreateF() { }
        public bool CreateF_II(int index) { return false; }
        public bool CreateI(string path) { return false; }
        public void CloseCreateI() { }
        public bool CreatePort_A(string path) { return false; }
        public void ClosePort_A() { }
        public byte[] GetFeature(byte[] report) { return new byte[9]; }
        public bool SetFeature(byte[] report) { return false; }
        public byte SCE(byte[] report) { return 0; }
    }
}
