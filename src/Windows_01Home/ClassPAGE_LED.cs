/*
 * Holds the lighting-effect table and drives the LED page of the home window. A mode number picks
 * which effects are listed, and an effect ID picks the title text and image. LightingMode_Change
 * is the entry point for a mode change. For modes other than 10 it shows the matching frames,
 * rebuilds the effect menu from List_LightEffect_Modes, makes that mode's first effect current and
 * refreshes the title; mode 10 instead hides the frames and calls the window's USBPort40H_MB. The
 * current effect ID lives in LightEffect_ColorMode: LEDLoad, the menu click path and
 * Lighting_ID2Mode write it, and LEDLoad_2 and the title refresh read it.
 */
using TortaVik.Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TortaVik.Windows_01Home
{
    public class ClassPAGE_LED
    {
        /// <summary>
        /// Last mode passed to LightingMode_Change. Values 1 to 9 match the Class column of the
        /// table, and 10 takes the LEDLoad_MB branch.
        /// </summary>
        public int LightEffect_Class { get; set; }
        /// <summary>
        /// Holds the current effect ID from the table, for example 23, which is also the Tag value
        /// of the chosen menu item.
        /// </summary>
        public byte LightEffect_ColorMode { get; set; }

        Window01Home win01;
        /// <summary>
        /// One row of the effect table. ID is the value kept in LightEffect_ColorMode and in menu
        /// Tags, Class is the mode the row is listed under, and ImagePath is a pack URI to its
        /// preview image.
        /// </summary>
        public class LightEffect
        {
            public LightEffect() { }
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
        /// <summary>
        /// Filled by LightingColor_MenuList_Init. Its order sets the menu order and the default
        /// effect of each mode.
        /// </summary>
        public List<LightEffect> List_LightEffect_Modes { get; set; }

        Class_Visual class_Visual;

        public ClassPAGE_LED()
        {
            // The home window must already be stored under "WindowHome"; otherwise win01 is null
            // and the control reads below fail.
            win01 = (Window01Home)Application.Current.Properties["WindowHome"];
            class_Visual = new Class_Visual();
            // Built in the constructor so the table exists before any load or title refresh scans
            // it.
            LightingColor_MenuList_Init();
            MenuItem_LED = win01.MenuItem_LED_ColorMode;
            TitleTb = win01.TextBlock_LED_ColorMode;
            TitleIg = win01.Image_LED_ColorMode;
        }

        /// <summary>
        /// Maps an effect ID to the lighting mode that owns it, for example ID 23 gives mode 3.
        /// This switch repeats the Class column of the table in LightingColor_MenuList_Init, so
        /// the two must change together. An ID not listed returns 0. The method also makes ID the
        /// current effect and, for a listed ID, refreshes the title, so it is not a pure lookup.
        /// </summary>
        public int Lighting_ID2Mode(byte ID)
        {
            int cur_mode = 0;
            switch (ID)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    cur_mode = 1;
                    break;
                case 8:
                    cur_mode = 2;
                    break;
                case 16:
                case 23:
                    cur_mode = 3;
                    break;
                case 7:
                case 13:
                case 14:
                case 15:
                case 28:
                    cur_mode = 4;
                    break;
                case 12:
                case 17:
                case 20:
                case 21:
                    cur_mode = 5;
                    break;
                case 24:
                case 25:
                case 26:
                    cur_mode = 6;
                    break;
                case 18:
                case 19:
                case 22:
                case 27:
                    cur_mode = 7;
                    break;
                case 9:
                case 10:
                case 11:
                    cur_mode = 8;
                    break;
                case 29:
                    cur_mode = 9;
                    break;
                default:
                    break;
            }
            // Set even for an unlisted ID, so a later LEDLoad_2 or title refresh uses this value.
            LightEffect_ColorMode = ID;
            // An ID not in the table has no name or image, so the title keeps the previous ones.
            if (cur_mode != 0) LightingColor_MenuList_UpdateTitle_2();
            return cur_mode;
        }

        /// <summary>
        /// Shows the frames for Mode, then rebuilds MenuItem_LED with one item for each table row
        /// whose Class equals Mode. Brightness, direction and speed frames are made visible first,
        /// and mode 1 hides direction and speed again. Modes outside 1 to 9 leave the color and
        /// customized frames as they were.
        /// </summary>
        public void LEDLoad(int Mode)
        {
            win01.Frame_Brightness.Visibility = Visibility.Visible;
            win01.Frame_Direction.Visibility = Visibility.Visible;
            win01.Frame_Speed.Visibility = Visibility.Visible;

            if (Mode >= 1 & Mode <= 9)
            {
                win01.Frame_ColorText.Visibility = Visibility.Visible;
                win01.Frame_ColorMode.Visibility = Visibility.Visible;
                win01.Frame_Customized.Visibility = Visibility.Collapsed;
            }

            if (Mode == 1)
            {
                win01.Frame_Direction.Visibility = Visibility.Collapsed;
                win01.Frame_Speed.Visibility = Visibility.Collapsed;
            }
            // Pushes the window's stored Light_BR, Light_SP and Light_DI values back into its
            // slider and direction controls.
            win01.Set_Slider_Brightness(false, win01.Light_BR);
            win01.Set_Slider_Speed(false, win01.Light_SP);
            win01.BriSpeBool();
            win01.Set_Dir(win01.Light_DI);

            // Clears the previous mode's items so only this mode's effects remain. A mode with no
            // rows leaves the menu empty and LightEffect_ColorMode unchanged.
            MenuItem_LED.Items.Clear();
            int cur_item = 0;
            foreach (LightEffect effect in List_LightEffect_Modes)
            {
                if (effect.Class == Mode)
                {
                    MenuItem mi = new MenuItem();
                    StackPanel sp = new StackPanel();

                    TextBlock tb = new TextBlock();
                    tb.Style = (Style)win01.FindResource("TextBlock-WB14");
                    tb.FontSize = 12;
                    tb.FontWeight = FontWeights.Normal;
                    tb.MinWidth = 150;
                    tb.Text = effect.Name;

                    Image ig = new Image();
                    // BitmapImage needs UriSource set between BeginInit and EndInit. The pack URI
                    // refers to an image resource of the application.
                    BitmapImage bm = new BitmapImage();
                    bm.BeginInit();
                    bm.UriSource = new Uri(effect.ImagePath);
                    bm.EndInit();
                    ig.VerticalAlignment = VerticalAlignment.Center;
                    ig.Width = 160;
                    ig.Source = bm;

                    sp.Orientation = Orientation.Horizontal;
                    sp.MinHeight = 20;
                    sp.Children.Add(tb);
                    sp.Children.Add(ig);

                    mi.Style = (Style)win01.FindResource("MenuItem_LED");
                    mi.Header = sp;
                    mi.Click += win01.ColorMode_MouseDown;
                    // The mode's first row becomes the default effect. For example, Mode 4 lists
                    // IDs 7, 13, 14, 15 and 28 and selects 7. That first item also gets a negative
                    // top margin.
                    if (cur_item == 0)
                    {
                        mi.Margin = new Thickness(0, -10, 35, 0);
                        LightEffect_ColorMode = effect.ID;
                    }
                    // The effect ID is carried in Tag and read back by
                    // LightingColor_MenuList_UpdateTitle.
                    mi.Tag = effect.ID;
                    MenuItem_LED.Items.Add(mi);
                    cur_item++;
                }
            }
        }

        /// <summary>
        /// Passes the current effect ID to the window's ColorMode_MouseDown_2, so
        /// LightEffect_ColorMode must be set before this call.
        /// </summary>
        public void LEDLoad_2()
        {
            win01.ColorMode_MouseDown_2(LightEffect_ColorMode);
        }

        /// <summary>
        /// Checks the button at index 9 of UniformGrid_LightingMode and hides every lighting frame,
        /// so mode 10 leaves no effect controls visible.
        /// </summary>
        public void LEDLoad_MB()
        {
            ((RadioButton)win01.UniformGrid_LightingMode.Children[9]).IsChecked = true;
            win01.Frame_ColorText.Visibility = Visibility.Hidden;
            win01.Frame_ColorMode.Visibility = Visibility.Hidden;
            win01.Frame_Customized.Visibility = Visibility.Hidden;
            win01.Frame_Brightness.Visibility = Visibility.Hidden;
            win01.Frame_Direction.Visibility = Visibility.Hidden;
            win01.Frame_Speed.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Calls the window's USBPort40H_MB; LightingMode_Change runs it for mode 10 after
        /// LEDLoad_MB.
        /// </summary>
        public void LEDLoad_MB_2()
        {
            win01.USBPort40H_MB();
        }

        /// <summary>
        /// The order matters here. LEDLoad picks the default effect ID, LEDLoad_2 passes that ID to
        /// the window, and the title refresh reads the same ID. For example, mode 3 sets ID 16 and
        /// the title becomes "Color Cycle - 1".
        /// </summary>
        public void LightingMode_Change(int Mode)
        {
            LightEffect_Class = Mode;
            if (Mode == 10)
            {
                LEDLoad_MB();
                LEDLoad_MB_2();
            }
            else
            {
                LEDLoad(Mode);
                LEDLoad_2();
                LightingColor_MenuList_UpdateTitle_2();
            }
        }

        /// <summary>
        /// Window controls captured by the constructor. MenuItem_LED is the menu that LEDLoad
        /// fills, and TitleTb and TitleIg show the current effect's name and image.
        /// </summary>
        MenuItem MenuItem_LED;
        MenuItem MenuItem_LED_ColorModeNow;
        TextBlock TitleTb;
        Image TitleIg;

        /// <summary>
        /// Click path for a menu item. The sender must be a MenuItem built by LEDLoad, whose Tag
        /// holds its effect ID. That ID becomes current, LEDLoad_2 passes it on, and the title is
        /// refreshed.
        /// </summary>
        public void LightingColor_MenuList_UpdateTitle(object sender)
        {
            MenuItem mi = (MenuItem)sender;
            LightEffect_ColorMode = Convert.ToByte(mi.Tag);
            Console.WriteLine("LightEffect_ColorMode {0}", LightEffect_ColorMode);
            LEDLoad_2();
            LightingColor_MenuList_UpdateTitle_2();
        }

        /// <summary>
        /// Finds the current ID by a linear scan and shows that row's name and image. IDs in the
        /// table are distinct, so at most one row matches.
        /// </summary>
        public void LightingColor_MenuList_UpdateTitle_2()
        {
            string path = "";
            string name = "";
            foreach (LightEffect effect in List_LightEffect_Modes)
            {
                if (effect.ID == LightEffect_ColorMode)
                {
                    name = effect.Name;
                    path = effect.ImagePath;
                }
            }

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new System.Uri(path);
            bi.EndInit();

            TitleTb.Text = name;
            TitleIg.Source = bi;
        }

        /// <summary>
        /// Each row is (ID, mode, name, image). The Class values must match the switch in
        /// Lighting_ID2Mode, and the order of rows within a mode sets the menu order and the
        /// default effect that LEDLoad selects. Names repeat across some rows, so only the ID tells
        /// those effects apart.
        /// </summary>
        public void LightingColor_MenuList_Init()
        {
            List_LightEffect_Modes = new List<LightEffect>();
            List_LightEffect_Modes.Add(new LightEffect(0, 1, "Static - 1", "pack://application:,,,/Img/Led/00.png"));
            List_LightEffect_Modes.Add(new LightEffect(1, 1, "Static - 2", "pack://application:,,,/Img/Led/01.png"));
            List_LightEffect_Modes.Add(new LightEffect(2, 1, "Static - 3", "pack://application:,,,/Img/Led/02.png"));
            List_LightEffect_Modes.Add(new LightEffect(3, 1, "Static - 4", "pack://application:,,,/Img/Led/03.png"));
            List_LightEffect_Modes.Add(new LightEffect(4, 1, "Static - 5", "pack://application:,,,/Img/Led/04.png"));
            List_LightEffect_Modes.Add(new LightEffect(5, 1, "Static - 6", "pack://application:,,,/Img/Led/05.png"));
            List_LightEffect_Modes.Add(new LightEffect(6, 1, "Static - 7", "pack://application:,,,/Img/Led/06.png"));
            List_LightEffect_Modes.Add(new LightEffect(8, 2, "Rainbow - 1", "pack://application:,,,/Img/Led/08.png"));
            List_LightEffect_Modes.Add(new LightEffect(16, 3, "Color Cycle - 1", "pack://application:,,,/Img/Led/16.png"));
            List_LightEffect_Modes.Add(new LightEffect(23, 3, "Color Cycle - 1", "pack://application:,,,/Img/Led/23.png"));
            List_LightEffect_Modes.Add(new LightEffect(7, 4, "Flow - 1", "pack://application:,,,/Img/Led/07.png"));
            List_LightEffect_Modes.Add(new LightEffect(13, 4, "Flow - 1", "pack://application:,,,/Img/Led/13.png"));
            List_LightEffect_Modes.Add(new LightEffect(14, 4, "Flow - 2", "pack://application:,,,/Img/Led/14.png"));
            List_LightEffect_Modes.Add(new LightEffect(15, 4, "Flow - 3", "pack://application:,,,/Img/Led/15.png"));
            List_LightEffect_Modes.Add(new LightEffect(28, 4, "Flow - 4", "pack://application:,,,/Img/Led/28.png"));
            List_LightEffect_Modes.Add(new LightEffect(12, 5, "Wave - 1", "pack://application:,,,/Img/Led/12.png"));
            List_LightEffect_Modes.Add(new LightEffect(17, 5, "Wave - 1", "pack://application:,,,/Img/Led/17.png"));
            List_LightEffect_Modes.Add(new LightEffect(20, 5, "Wave - 2", "pack://application:,,,/Img/Led/20.png"));
            List_LightEffect_Modes.Add(new LightEffect(21, 5, "Wave - 3", "pack://application:,,,/Img/Led/21.png"));
            List_LightEffect_Modes.Add(new LightEffect(24, 6, "Sway - 2", "pack://application:,,,/Img/Led/24.png"));
            List_LightEffect_Modes.Add(new LightEffect(25, 6, "Sway - 3", "pack://application:,,,/Img/Led/25.png"));
            List_LightEffect_Modes.Add(new LightEffect(26, 6, "Sway - 3", "pack://application:,,,/Img/Led/26.png"));
            List_LightEffect_Modes.Add(new LightEffect(18, 7, "Neon - 2", "pack://application:,,,/Img/Led/18.png"));
            List_LightEffect_Modes.Add(new LightEffect(19, 7, "Neon - 3", "pack://application:,,,/Img/Led/19.png"));
            List_LightEffect_Modes.Add(new LightEffect(22, 7, "Neon - 4", "pack://application:,,,/Img/Led/22.png"));
            List_LightEffect_Modes.Add(new LightEffect(27, 7, "Neon - 5", "pack://application:,,,/Img/Led/27.png"));
            List_LightEffect_Modes.Add(new LightEffect(9, 8, "Marquee - 1", "pack://application:,,,/Img/Led/09.png"));
            List_LightEffect_Modes.Add(new LightEffect(10, 8, "Marquee - 2", "pack://application:,,,/Img/Led/10.png"));
            List_LightEffect_Modes.Add(new LightEffect(11, 8, "Marquee - 3", "pack://application:,,,/Img/Led/11.png"));
            // ID 29 is the only row of mode 9.
            List_LightEffect_Modes.Add(new LightEffect(29, 9, "Dark", "pack://application:,,,/Img/Led/29.png"));
        }
    }

}
