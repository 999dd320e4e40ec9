/*
 * Watches for interfaces of one product ID appearing or disappearing. The owner calls StartListen
 * on each device-change message, and a 300 ms timer on the owner's dispatcher lets a burst of
 * messages settle. On each tick the current path list is compared with the last one, and the
 * owner's USBListenter_CB method is invoked by reflection on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace TortaVik.USB
{
    public class ClassUSBListener
    {
        private Window owner;
        private string FindPID = "B522";
        private List<string> USBPaths;
        private DispatcherTimer timer;

        public ClassUSBListener(Window owner)
        {
            this.owner = owner;
            USBPaths = GetPaths();
            timer = new DispatcherTimer(DispatcherPriority.Normal, owner.Dispatcher) { Interval = TimeSpan.FromMilliseconds(300) };
            timer.Tick += Timer_Tick;
        }

        // 每次 WM_DEVICECHANGE 重新計時; 一次插拔的多個訊息只比對一次
        public void StartListen()
        {
            timer.Stop();
            timer.Start();
        }

        private List<string> GetPaths()
        {
            ClassUSBOnline online = new ClassUSBOnline();
            online.GetUSB_list();
            online.GetUSB_find(FindPID);
            return online.USBHID_bc.Select(x => x.DevicePath).ToList();
        }

        // 與上一次比較: 新增 1, 移除 0, 在擁有者的 UI 執行緒上回呼 USBListenter_CB
        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            List<string> paths = GetPaths();
            // At most one added and one removed path are reported per tick; any others are taken
            // into USBPaths without a callback.
            string added = paths.Except(USBPaths).FirstOrDefault();
            string removed = USBPaths.Except(paths).FirstOrDefault();
            USBPaths = paths;
            if (removed != null) Callback(removed, 0);
            if (added != null) Callback(added, 1);
        }

        private void Callback(string path, int USBDevicePlugType)
        {
            // The text after the last '#'; a path without '#' gives the whole path, because
            // LastIndexOf returns -1.
            string GUID = path.Substring(path.LastIndexOf('#') + 1);
            // The owner must have a public USBListenter_CB taking (string, string, string, int);
            // otherwise GetMethod returns null and the call throws.
            owner.GetType().GetMethod("USBListenter_CB").Invoke(owner, new object[] { FindPID, path, GUID, USBDevicePlugType });
        }
    }
}
