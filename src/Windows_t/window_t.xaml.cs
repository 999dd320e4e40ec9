/*
 * Creates the Window_t window, whose only setup is loading its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TortaVik.Windows_t
{
    /// <summary>
    /// Window_t.xaml 的互動邏輯
    /// </summary>
    public partial class Window_t : Window
    {
        public Window_t()
        {
            InitializeComponent();
        }
    }
}
