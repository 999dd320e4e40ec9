using System.Collections.Generic;

namespace TortaVik.USB
{
    public partial class ClassII_USBPort
    {
        public class ProPortPath
        {
            public ProPortPath(int id, string path) { ID = id; Path = path; }
            public int ID { get; }
            public string Path { get; }
        }

        public delegate void LCDHookStop(int JpNo, int Add, int play = 1);
        public delegate void BubbleHook(byte[] buf);
        public LCDHookStop lCDHookStop;
        public BubbleHook bubbleHook;
        public List<ProPortPath> proPortPaths = new List<ProPortPath>();
        public byte LED_Nf, LED_Ef, LED_Br, LED_Sp, LED_Di;
        public byte LCD_Dir, LCD_Bri;
        public int LCDPlayMode = 1;

        public byte[] USB_30H() { return new byte[0]; }
        public byte[] USB_50H(byte ef) { return new byte[0]; }
        public bool USB_40H() { return false; }
        public byte[] USB_81H_F00(byte mode) { return new byte[0]; }
        public byte[] USB_81H_F04() { return new byte[0]; }
        public byte[] USB_81H_F05(byte dir, byte bri) { return new byte[0]; }
        public bool CreateFb(int index) { return false; }
        public void BubbleStart() { }
        public void ThH81I01_3st(int mode, string path, int jpNo, int play) { }
        public void ThH81I01_3zero() { }
        public bool ThH81I03_4st(int add, string path, int exe) { return false; }
        public void Th81H01I2_sp() { }
    }
}
