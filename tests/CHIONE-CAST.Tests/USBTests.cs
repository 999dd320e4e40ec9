/*
 * Exercises the USB layer without hardware. It checks the checksum SCE gives for fixed nine-byte
 * frames, which port descriptors a product code links, and that device calls with nothing linked
 * give empty or false results. It also checks how GetUSB_find groups HID entries into devices. The
 * last test sets the private enumeration list through reflection, so it runs on made-up paths.
 */
using System.Collections.Generic;
using System.Linq;
using TortaVik.Product;
using TortaVik.USB;
using Xunit;

namespace TortaVik.Tests
{
    public class USBTests
    {
        [Fact]
        public void SCE_GivesTheCodesLiteralChecksums()
        {
            var port = new ClassUSBPort();
            // The expected checksums are fixed literals, so any change to SCE's arithmetic shows
            // up here.
            Assert.Equal(0xB0, port.SCE(new byte[9] { 0x00, 0x50, 0x00, 0xFF, 0x00, 0x00, 0x00, 0x00, 0x00 }));
            Assert.Equal(0xCF, port.SCE(new byte[9] { 0x00, 0x30, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }));
            Assert.Equal(0x7D, port.SCE(new byte[9] { 0x00, 0x81, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFF }));
        }

        // The five-field match of BuildUSBportLink.
        private static bool Fits(ClassPROSupport.usbport u, ClassUSBOnline.USBHID_port h) =>
            u.InputBufferSize == h._InputBufferSize & u.OutputBufferSize == h._OutputBufferSize &
            u.FeaturBeufferSize == h._FeaturBeufferSize & u.UsagePagex16 == h.UsagePagex16 & u.Usagex16 == h.Usagex16;

        [Fact]
        public void Support_B522_LinksTheLcdInterfaceOnly()
        {
            var pro = new ClassPROSupport();
            pro.Support("B522");
            var lcd = new ClassUSBOnline.USBHID_port { _InputBufferSize = 8, _OutputBufferSize = 1025, _FeaturBeufferSize = 9, UsagePagex16 = "FF00", Usagex16 = "0001" };
            var keyboard = new ClassUSBOnline.USBHID_port { _InputBufferSize = 9, _OutputBufferSize = 2, _FeaturBeufferSize = 0, UsagePagex16 = "0001", Usagex16 = "0006" };
            // Exactly one entry, the one with ID 0, matches the LCD descriptor on all five fields.
            Assert.Equal(new[] { 0 }, pro.USBportData.Where(u => Fits(u, lcd)).Select(u => u.ID));
            Assert.DoesNotContain(pro.USBportData, u => Fits(u, keyboard));
            // An unlisted code leaves USBportData empty, so Support replaces the list rather than
            // adding to it.
            pro.Support("0000");
            Assert.Empty(pro.USBportData);
        }

        [Fact]
        public void NoDeviceLinked_DeviceMethodsGiveEmptyReplies()
        {
            var usb = new ClassII_USBPort();
            Assert.Empty(usb.USB_30H());
            Assert.Empty(usb.USB_50H(255));
            Assert.Empty(usb.USB_81H_F05(0, 0));
            Assert.False(usb.USB_40H());
            Assert.False(usb.CreateFb(0));
            Assert.False(usb.ThH81I03_4st(0, "x.co", 0));
            // Called twice to show that repeated stops with no device do not throw.
            usb.Th81H01I2_sp();
            usb.Th81H01I2_sp();

            var port = new ClassUSBPort();
            Assert.False(port.CreateF_II(0));
            // With no device the reply is nine zero bytes, not an echo of the request frame.
            Assert.Equal(new byte[9], port.GetFeature(new byte[9] { 0x00, 0x50, 0x00, 0xFF, 0x00, 0x00, 0x00, 0x00, 0xB0 }));
        }

        [Fact]
        public void GetUSB_find_CountsDevicesNotCollections()
        {
            var online = new ClassUSBOnline();
            online.GetUSB_list();
            online.GetUSB_find("B522");
            // The list from GetUSB_list is expected to hold no B522 device, so no device is
            // counted.
            Assert.Equal(0, online.cID_bc);

            // P builds a HID interface path. The optional col part names a collection, and the
            // segment after it differs between devices.
            string P(string col, string inst) => @"\\?\hid#vid_1234&pid_b522" + col + @"#7&1a2b3c&0&" + inst + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
            // Entries one and two differ only in collection and instance number, so they count as
            // one device. Entry three has another device segment, and entry four has another PID.
            var list = new List<ClassUSBOnline.USBHID_port>
            {
                new ClassUSBOnline.USBHID_port { PID = "B522", DevicePath = P("&col01", "0000") },
                new ClassUSBOnline.USBHID_port { PID = "B522", DevicePath = P("&col02", "0001") },
                new ClassUSBOnline.USBHID_port { PID = "B522", DevicePath = P("", "0000").Replace("1a2b3c", "5d6e7f") },
                new ClassUSBOnline.USBHID_port { PID = "C52B", DevicePath = P("", "0000").Replace("b522", "c52b") },
            };
            typeof(ClassUSBOnline).GetField("USBHID_list", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(online, list);
            // The lower-case code still finds the entries listed as B522.
            online.GetUSB_find("b522");
            // Three entries match the code but come from two devices, so cID_bc counts devices,
            // not collections.
            Assert.Equal(3, online.USBHID_bc.Count);
            Assert.Equal(2, online.cID_bc);
        }
    }
}
