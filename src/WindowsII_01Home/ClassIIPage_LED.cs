/*
 * Drives the LED page of the home window by keeping a table of lighting effects (ID, group, label
 * and preview image) and mapping byte buffers and class choices onto the window's radio buttons,
 * slider panels and effect menu. Two shared values tie the methods together: LightEffect_Class
 * picks which group fills the menu and which controls show, and LightEffect_Index holds the effect
 * ID that SetLED hands to the window. Buffers enter through LED_SetUI, which shows either the
 * mode-0 view or the effect through LED_Light. User choices enter through LED_SetClass and
 * MenuItem_SetLightIndex_USB, and both end in SetLED.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TortaVik.WindowsII_01Home
{
    public class ClassIIPage_LED
    {
        /// <summary>
        /// Home window, read from the application properties, whose controls and methods every UI
        /// step here goes through.
        /// </summary>
        private WindowII01Home win01;
        /// <summary>
        /// Effect menu and the name and image pair that show the selected effect;
        /// MenuItem_ChangeLightIndexList and MenuItem_SetLightIndex_UI write to them.
        /// </summary>
        private MenuItem MenuItem_LEDIndex;
        private TextBlock IndexName;
        private Image IndexImg;

        public ClassIIPage_LED()
        {
            // The window must already be stored under the "WindowII01Home" key, since the next
            // lines read its controls through win01.
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];

            // Builds the table with the default fw118 = true, so group 1 has four entries until
            // LightingColor_MenuList_Init(false) is called.
            LightingColor_MenuList_Init();
            MenuItem_LEDIndex = win01.MenuItem_PageLED_LightIndex;
            IndexName = win01.TextBlock_PageLED_LightIndex_Name;
            IndexImg = win01.Image_PageLED_LightIndex;
        }

        /// <summary>
        /// Builds only the effect table; win01 and the cached controls stay unassigned, so this
        /// instance suits Lighting_ID2Name but not methods that reach the window.
        /// </summary>
        public ClassIIPage_LED(byte Index)
        {
            LightingColor_MenuList_Init();
        }

        /// <summary>
        /// Replaces the whole list on every call. With fw118 true there are four static entries
        /// (IDs 0, 1, 2, 6); with fw118 false there are seven (IDs 0 to 6). ID 6 is labelled
        /// "Static - 4" or "Static - 7" depending on fw118.
        /// </summary>
        public void LightingColor_MenuList_Init(bool fw118 = true)
        {
            // A new list replaces the old one rather than clearing it, so a reference taken
            // earlier from List_LightEffect_Modes keeps the previous entries.
            List_LightEffect_Modes = new List<LightEffect>();

            List_LightEffect_Modes.Add(new LightEffect(0, 1, "Static - 1",
                "pack://application:,,,/Img/Led/00.png"));
            List_LightEffect_Modes.Add(new LightEffect(1, 1, "Static - 2",
                "pack://application:,,,/Img/Led/01.png"));
            List_LightEffect_Modes.Add(new LightEffect(2, 1, "Static - 3",
                "pack://application:,,,/Img/Led/02.png"));
            if (fw118)
            {
                List_LightEffect_Modes.Add(new LightEffect(6, 1, "Static - 4",
                    "pack://application:,,,/Img/Led/06.png"));
            }
            else
            {
                List_LightEffect_Modes.Add(new LightEffect(3, 1, "Static - 4",
                    "pack://application:,,,/Img/Led/03.png"));
                List_LightEffect_Modes.Add(new LightEffect(4, 1, "Static - 5",
                    "pack://application:,,,/Img/Led/04.png"));
                List_LightEffect_Modes.Add(new LightEffect(5, 1, "Static - 6",
                    "pack://application:,,,/Img/Led/05.png"));
                List_LightEffect_Modes.Add(new LightEffect(6, 1, "Static - 7",
                    "pack://application:,,,/Img/Led/06.png"));
            }
            // The second argument is the group that Lighting_ID2Mode returns for the same ID and
            // that the menu filters by; a group's menu follows the order of entries here, not ID
            // order.
            List_LightEffect_Modes.Add(new LightEffect(8, 2, "Rainbow - 1",
                "pack://application:,,,/Img/Led/08.png"));
            List_LightEffect_Modes.Add(new LightEffect(16, 3, "Spectrum - 1",
                "pack://application:,,,/Img/Led/16.png"));
            List_LightEffect_Modes.Add(new LightEffect(23, 3, "Spectrum - 2",
                "pack://application:,,,/Img/Led/23.png"));
            List_LightEffect_Modes.Add(new LightEffect(7, 4, "Flow - 1",
                "pack://application:,,,/Img/Led/07.png"));
            List_LightEffect_Modes.Add(new LightEffect(13, 4, "Flow - 2",
                "pack://application:,,,/Img/Led/13.png"));
            List_LightEffect_Modes.Add(new LightEffect(14, 4, "Flow - 3",
                "pack://application:,,,/Img/Led/14.png"));
            List_LightEffect_Modes.Add(new LightEffect(15, 4, "Flow - 4",
                "pack://application:,,,/Img/Led/15.png"));
            List_LightEffect_Modes.Add(new LightEffect(28, 4, "Flow - 5",
                "pack://application:,,,/Img/Led/28.png"));
            List_LightEffect_Modes.Add(new LightEffect(12, 5, "Wave - 1",
                "pack://application:,,,/Img/Led/12.png"));
            List_LightEffect_Modes.Add(new LightEffect(17, 5, "Wave - 2",
                "pack://application:,,,/Img/Led/17.png"));
            List_LightEffect_Modes.Add(new LightEffect(20, 5, "Wave - 3",
                "pack://application:,,,/Img/Led/20.png"));
            List_LightEffect_Modes.Add(new LightEffect(21, 5, "Wave - 4",
                "pack://application:,,,/Img/Led/21.png"));
            List_LightEffect_Modes.Add(new LightEffect(24, 6, "Mixing - 1",
                "pack://application:,,,/Img/Led/24.png"));
            List_LightEffect_Modes.Add(new LightEffect(25, 6, "Mixing - 2",
                "pack://application:,,,/Img/Led/25.png"));
            List_LightEffect_Modes.Add(new LightEffect(26, 6, "Mixing - 3",
                "pack://application:,,,/Img/Led/26.png"));
            List_LightEffect_Modes.Add(new LightEffect(18, 7, "Neon - 1",
                "pack://application:,,,/Img/Led/18.png"));
            List_LightEffect_Modes.Add(new LightEffect(19, 7, "Neon - 2",
                "pack://application:,,,/Img/Led/19.png"));
            List_LightEffect_Modes.Add(new LightEffect(22, 7, "Neon - 3",
                "pack://application:,,,/Img/Led/22.png"));
            List_LightEffect_Modes.Add(new LightEffect(27, 7, "Neon - 4",
                "pack://application:,,,/Img/Led/27.png"));
            List_LightEffect_Modes.Add(new LightEffect(9, 8, "Stack - 1",
                "pack://application:,,,/Img/Led/09.png"));
            List_LightEffect_Modes.Add(new LightEffect(10, 8, "Stack - 2",
                "pack://application:,,,/Img/Led/10.png"));
            List_LightEffect_Modes.Add(new LightEffect(11, 8, "Stack - 3",
                "pack://application:,,,/Img/Led/11.png"));
            // Group 9 has this single entry, and SelectClassButton hides all three sliders for it.
            List_LightEffect_Modes.Add(new LightEffect(29, 9, "Dark",
                "pack://application:,,,/Img/Led/29.png"));
        }

        // Int to Class
        public int Lighting_ID2Mode(byte ID)
        {
            // Class stays 0 for any ID not listed below, such as 30.
            var Class = 0;
            switch (ID)
            {
                // IDs 3 to 5 map to group 1 even when the fw118 table lacks them;
                // MenuItem_SetLightIndex_UI then finds no entry and leaves the display unchanged.
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    Class = 1;
                    break;

                case 8:
                    Class = 2;
                    break;

                case 16:
                case 23:
                    Class = 3;
                    break;

                case 7:
                case 13:
                case 14:
                case 15:
                case 28:
                    Class = 4;
                    break;

                case 12:
                case 17:
                case 20:
                case 21:
                    Class = 5;
                    break;

                case 24:
                case 25:
                case 26:
                    Class = 6;
                    break;

                case 18:
                case 19:
                case 22:
                case 27:
                    Class = 7;
                    break;

                case 9:
                case 10:
                case 11:
                    Class = 8;
                    break;

                case 29:
                    Class = 9;
                    break;
            }
            // The ID is also stored as the current effect and shown by name and image, so one call
            // returns the group and updates the selection; for example ID 23 returns 3 and shows
            // "Spectrum - 2".
            LightEffect_Index = ID;
            MenuItem_SetLightIndex_UI();
            return Class;
        }

        // Int to Name
        public string Lighting_ID2Name(byte Index)
        {
            // Scans the whole table and keeps the last match; an ID not in the current table, such
            // as 3 after the fw118 build, yields an empty string.
            var Name = "";
            foreach (var m in List_LightEffect_Modes)
                if (m.ID == Index)
                    Name = m.Name;

            return Name;
        }

        /// <summary>
        /// Group 1 to 9 from the table, 10 after LED_SetClass(10), or 0 after an unknown ID;
        /// USB_UpDateUI, SelectClassButton and the menu filter all read it.
        /// </summary>
        public int LightEffect_Class { get; set; }

        /// <summary>
        /// An effect ID, not a menu position; SetLED sends this value.
        /// </summary>
        public byte LightEffect_Index { get; set; }

        public List<LightEffect> List_LightEffect_Modes { get; set; }

        public void LED_SetUI(byte[] buf)
        {
            // An empty buffer only collapses the effect controls and leaves the radio buttons and
            // sliders as they are.
            var len = buf.Length;

            if (len == 0)
            {
                LED_Exit();
                return;
            }

            // Byte 2 selects the mode; a nonzero mode needs at least seven bytes, since bytes 3 to
            // 6 are read next.
            var mode = buf[2];

            if (mode == 0)
            {
                LED_MB();
                win01.SliderToUSBxLED_Init();
            }
            else
            {
                // For example, bytes 3 to 6 of {16, 80, 5, 1} give effect 16, brightness 80, speed
                // 5 and direction 1, which LED_Light shows as group 3.
                var Ef = buf[3];
                var Br = buf[4];
                var Sp = buf[5];
                var Di = buf[6];

                LED_Light(Ef, Br, Sp, Di);
            }
        }

        /// <summary>
        /// Applies a class chosen on the page: class 10 switches to the LED_MB view and calls the
        /// port object, while any other class refreshes the controls, rebuilds the menu and sends
        /// the group's first effect.
        /// </summary>
        public void LED_SetClass(int Class)
        {
            Console.WriteLine("LED_SetClass {0}", Class);
            // Stored before branching, because USB_UpDateUI and the menu filter both read it.
            LightEffect_Class = Class;

            // Class 10 is the view that LED_MB shows; instead of sending an effect ID it clears
            // LED_Nf on the port object and calls its USB_40H.
            if (Class == 10)
            {
                LED_MB();
                win01.classIIUSBport.LED_Nf = 0;
                win01.classIIUSBport.USB_40H();
            }
            else
            {
                // Order matters: the rebuild without an index writes the group's first entry into
                // LightEffect_Index, which SetLED then sends; for example class 5 sends ID 12.
                USB_UpDateUI();
                MenuItem_ChangeLightIndexList();
                SetLED();
            }
        }

        /// <summary>
        /// Shows the class-10 view by checking the tenth button of UniformGrid_PageLED_Class and
        /// collapsing the effect menu, colour border and all three sliders; Collapsed, unlike
        /// Hidden, frees their layout space.
        /// </summary>
        public void LED_MB()
        {
            ((RadioButton) win01.UniformGrid_PageLED_Class.Children[9]).IsChecked = true;

            win01.TextBlock_PageLED_LightIndex_Title.Visibility = Visibility.Collapsed;
            win01.Border_PageLED_LightIndex.Visibility = Visibility.Collapsed;
            win01.Border_PageLED_LightColor.Visibility = Visibility.Collapsed;
            win01.StackPanel_PageLED_Bri.Visibility = Visibility.Collapsed;
            win01.StackPanel_PageLED_Dir.Visibility = Visibility.Collapsed;
            win01.StackPanel_PageLED_Spe.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same collapse as LED_MB but without checking any radio button.
        /// </summary>
        public void LED_Exit()
        {
            win01.TextBlock_PageLED_LightIndex_Title.Visibility = Visibility.Collapsed;
            win01.Border_PageLED_LightIndex.Visibility = Visibility.Collapsed;
            win01.Border_PageLED_LightColor.Visibility = Visibility.Collapsed;
            win01.StackPanel_PageLED_Bri.Visibility = Visibility.Collapsed;
            win01.StackPanel_PageLED_Dir.Visibility = Visibility.Collapsed;
            win01.StackPanel_PageLED_Spe.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Br, Sp and Di are shown with false as the first argument. The SliderToUSBxLED flags
        /// are cleared before any control changes, and SliderToUSBxLED_Init runs last.
        /// </summary>
        public void LED_Light(byte Ef, byte Br, byte Sp, byte Di)
        {
            win01.SliderToUSBxLED_BrightnessBool = false;
            win01.SliderToUSBxLED_SpeedBool = false;
            win01.SliderToUSBxLED_PageLEDxBool = false;
            win01.SliderToUSBxLED_LightIndexBool = false;

            win01.SETxVIEW_PageLED_Bri(false, Br);
            win01.SETxVIEW_PageLED_Spe(false, Sp);
            win01.SETxVIEW_PageLED_Dir(false, Di);

            // Lighting_ID2Mode also stores Ef as LightEffect_Index and shows its name, so
            // USB_UpDateUI then works on the new group.
            LightEffect_Class = Lighting_ID2Mode(Ef);
            USB_UpDateUI();
            // The argument is compared with positions in the group's menu, not IDs: for Ef 2,
            // position 2 holds ID 2 and is reselected, while for Ef 16 no position reaches 16, so
            // the menu is only rebuilt and the index keeps the value Lighting_ID2Mode set.
            MenuItem_ChangeLightIndexList(LightEffect_Index);

            win01.SliderToUSBxLED_Init();
        }

        /// <summary>
        /// Refreshes the controls for LightEffect_Class; it changes visibility and the checked
        /// button only and sends nothing.
        /// </summary>
        public void USB_UpDateUI()
        {
            // All three panels are made visible first, so that SelectClassButton can hide the ones
            // the current class does not use.
            win01.StackPanel_PageLED_Bri.Visibility = Visibility.Visible;
            win01.StackPanel_PageLED_Dir.Visibility = Visibility.Visible;
            win01.StackPanel_PageLED_Spe.Visibility = Visibility.Visible;

            // For group 0 or 10 the index title and borders keep their previous visibility; the
            // colour border uses Hidden, which keeps its layout space.
            if (LightEffect_Class >= 1 & LightEffect_Class <= 9)
            {
                win01.TextBlock_PageLED_LightIndex_Title.Visibility = Visibility.Visible;
                win01.Border_PageLED_LightIndex.Visibility = Visibility.Visible;
                win01.Border_PageLED_LightColor.Visibility = Visibility.Hidden;
            }

            SelectClassButton();
        }

        /// <summary>
        /// Rebuilds the effect menu with one item per table entry of the current group and copies
        /// one entry into LightEffect_Index and the name and image display. Index -1 picks the
        /// first item and any other value picks the item at that position, so class 4 with -1
        /// selects "Flow - 1", ID 7. A group with no entries leaves the menu empty and the
        /// selection untouched.
        /// </summary>
        private void MenuItem_ChangeLightIndexList(int Index = -1)
        {
            MenuItem_LEDIndex.Items.Clear();

            var Count = 0;
            foreach (var m in List_LightEffect_Modes)
            {
                if (m.Class != LightEffect_Class)
                    continue;

                var item = new MenuItem();
                var SP = new StackPanel();
                var TB = new TextBlock();
                var image = new Image();

                // Both styles come from the window's resources, and FindResource throws if a key
                // is missing.
                TB.Style = (Style) win01.FindResource("TextBlock-WB14");
                TB.FontSize = 12;
                TB.FontWeight = FontWeights.Normal;
                TB.MinWidth = 150;
                TB.Text = m.Name;

                // The same bitmap serves the menu item and, when this entry is selected, IndexImg.
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(m.ImagePath);
                bitmap.EndInit();

                image.VerticalAlignment = VerticalAlignment.Center;
                image.Width = 160;
                image.Source = bitmap;

                SP.Orientation = Orientation.Horizontal;
                SP.MinHeight = 20;
                SP.Children.Add(TB);
                SP.Children.Add(image);

                item.Style = (Style) win01.FindResource("MenuItem_LED");
                item.Header = SP;
                item.Click += win01.Click_MenuItem_PageLED_LightIndex;
                if (Count == 0)
                    item.Margin = new Thickness(0, -10, 35, 0);

                // With Index -1 only position 0 matches here; with Index 0 the else branch selects
                // position 0 instead, with the same result.
                if (Index == -1 & Count == 0)
                {
                    LightEffect_Index = m.ID;
                    IndexName.Text = m.Name;
                    IndexImg.Source = bitmap;
                }
                else if (Count == Index)
                {
                    LightEffect_Index = m.ID;
                    IndexName.Text = m.Name;
                    IndexImg.Source = bitmap;
                }

                // The tag carries the effect ID that MenuItem_SetLightIndex_USB reads back on
                // click.
                item.Tag = m.ID;
                MenuItem_LEDIndex.Items.Add(item);

                Count++;
            }
        }

        /// <summary>
        /// Click path: the sender must be a menu item built by MenuItem_ChangeLightIndexList, whose
        /// byte Tag becomes the current effect; the display updates first, then SetLED sends it.
        /// </summary>
        public void MenuItem_SetLightIndex_USB(object sender)
        {
            var Item = (MenuItem) sender;

            LightEffect_Index = Convert.ToByte(Item.Tag);
            Console.WriteLine("MenuItem_SetLightIndex_USB {0}", LightEffect_Index);
            MenuItem_SetLightIndex_UI();

            SetLED();
        }

        public void MenuItem_SetLightIndex_UI()
        {
            var imagePath = "";
            var Name = "";

            // The last table entry with a matching ID wins.
            foreach (var m in List_LightEffect_Modes)
                if (m.ID == LightEffect_Index)
                {
                    Name = m.Name;
                    imagePath = m.ImagePath;
                }

            // The display changes only when the ID is in the current table; otherwise the previous
            // name and image stay.
            if (!imagePath.Equals("") & !Name.Equals(""))
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(imagePath);
                bitmap.EndInit();

                IndexName.Text = Name;
                IndexImg.Source = bitmap;
            }
        }

        /// <summary>
        /// Hands the effect ID to the window's SETzUSB_LEDIndex; the group itself is not passed.
        /// </summary>
        public void SetLED()
        {
            win01.SETzUSB_LEDIndex(LightEffect_Index);
        }

        /// <summary>
        /// Checks the radio button for the current group, and the grid order differs from group
        /// numbers: group 2 is child 0, group 1 child 1, group 6 child 7, group 7 child 5, group 8
        /// child 6 and group 9 child 8, while child 9 belongs to class 10 through LED_MB.
        /// </summary>
        private void SelectClassButton()
        {
            // Group 1 keeps only the brightness slider, and group 9 hides all three; other groups
            // keep the three panels that USB_UpDateUI made visible.
            if (LightEffect_Class == 1)
            {
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[1]).IsChecked = true;
                win01.StackPanel_PageLED_Dir.Visibility = Visibility.Hidden;
                win01.StackPanel_PageLED_Spe.Visibility = Visibility.Hidden;
            }

            if (LightEffect_Class == 2)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[0]).IsChecked = true;
            if (LightEffect_Class == 3)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[2]).IsChecked = true;
            if (LightEffect_Class == 4)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[3]).IsChecked = true;
            if (LightEffect_Class == 5)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[4]).IsChecked = true;
            if (LightEffect_Class == 6)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[7]).IsChecked = true;
            if (LightEffect_Class == 7)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[5]).IsChecked = true;
            if (LightEffect_Class == 8)
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[6]).IsChecked = true;

            if (LightEffect_Class == 9)
            {
                ((RadioButton) win01.UniformGrid_PageLED_Class.Children[8]).IsChecked = true;
                win01.StackPanel_PageLED_Bri.Visibility = Visibility.Hidden;
                win01.StackPanel_PageLED_Dir.Visibility = Visibility.Hidden;
                win01.StackPanel_PageLED_Spe.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// One table entry: ID is the effect ID that SetLED sends, Class the group the menu filters
        /// by, Name the label, and ImagePath a pack URI loaded as the preview image.
        /// </summary>
        public class LightEffect
        {
            /// <summary>
            /// Leaves ID and Class at 0 and both strings null.
            /// </summary>
            public LightEffect()
            {
            }

            public LightEffect(byte ID, int Class, string Name, string ImagePath)
            {
                this.ID = ID;
                this.Name = Name;
                this.ImagePath = ImagePath;
                this.Class = Class;
            }

            public byte ID { get; set; }

            public int Class { get; set; }

            public string Name { get; set; }

            public string ImagePath { get; set; }
        }
    }
}
