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

        /// <summary>
        /// Both option buttons in the LCDLibraryPage group share this handler, so only the sender
        /// tells Image from GIF.
        /// </summary>
        private void Checked_RadioButton_LCDLibraryPage(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }


        private void Button_Click_WindowClose(object sender, RoutedEventArgs e)
        {

        }
    }
}
