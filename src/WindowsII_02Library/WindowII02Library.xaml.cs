using System.Management; // need to add System.Management to your project references.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;


using TortaVik.WindowsII_02Library;

namespace TortaVik.WindowsII_02Library
{
    /// <summary>
    /// Interaction logic for WindowII02Library.xaml
    /// </summary>
    public partial class WindowII02Library : Window
    {
        public WindowII02Library()
        {
            // Named elements from the XAML stay null until this runs.
            InitializeComponent();
        }

        WindowsII_01Home.WindowII01Home win01;

        /// <summary>
        /// Both option buttons in the LCDLibraryPage group share this handler; the Tag tells Image
        /// (0) from GIF (1).
        /// </summary>
        private void Checked_RadioButton_LCDLibraryPage(object sender, RoutedEventArgs e)
        {
            bool gif = System.Convert.ToInt32((sender as RadioButton).Tag) == 1;
            ScrollViewer_LCDxWin02_Img.Visibility = gif ? Visibility.Hidden : Visibility.Visible;
            ScrollViewer_LCDxWin02_Gif.Visibility = gif ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Fills both lists from the home window's LCD library, the three system GIFs first as on
        /// its Gif page.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            win01 = (WindowsII_01Home.WindowII01Home)Application.Current.Properties["WindowII01Home"];
            string Dir = win01.classII_File.APP_PATHxSYS;

            foreach (var row in win01.classII_File.ListImageBitmap_Img)
                AddImage(win01.classIIPage_LCD2.DrawingBitmap2Image(row.bitmap), row.name, 0);
            foreach (string name in new string[] { "CGif", "CGif1", "CGif2" })
                AddImage(win01.classIIPage_LCD2.GetAppImage(Dir + name + ".png"), Dir + name + ".co", 1);
            foreach (var row in win01.classII_File.ListImageBitmap_Gif)
                AddImage(win01.classIIPage_LCD2.DrawingBitmap2Image(row.bitmap), row.name, 1);

            RadioButton_LCDxWin02_Img.IsChecked = true;
        }

        private void AddImage(Image image, string path, int exe)
        {
            image.Margin = new Thickness(1);
            image.Tag = path;

            RadioButton radioButton = new RadioButton();
            radioButton.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImage");
            radioButton.Tag = exe;
            radioButton.Content = image;
            radioButton.Click += Click_RadioButton_LCDxWin02;
            (exe == 1 ? UniformGrid_LCDxWin02_Gif : UniformGrid_LCDxWin02_Img).Children.Add(radioButton);
        }

        /// <summary>
        /// A pick is shown here and becomes the LCD page's image (all three views, as the earlier
        /// library's Apply sets its target and the edit preview), then plays in custom mode.
        /// </summary>
        private void Click_RadioButton_LCDxWin02(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            Image image = radioButton.Content as Image;

            Image_LCDxWin02.Source = image.Source;
            win01.classIIPage_LCD2.SetLCDImg(image.Source, image.Tag.ToString(), System.Convert.ToInt32(radioButton.Tag));
            win01.classIIPage_LCD2.SetLCD_LibUpload();
            win01.LCDxHardware_ToEdit(1);
        }

        private void Button_Click_WindowClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
