/*
 * Runs a draggable startup window that sets up notification icons when it loads and opens the home
 * window. If a window with the searched title is already open, it stops after the first icon.
 * Otherwise it adds a second icon, publishes itself in the application properties, and shows the
 * home window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Timers;

using TortaVik.Class;

namespace TortaVik.WindowsII_00Logo
{
	public partial class WindowII00Logo : System.Windows.Window
	{
		#region [ ]宣言

		double ProgressMax = 580;
		double ProgressScale = 5.8;
		double ProgressValue = 0;

		WindowsII_01Home.WindowII01Home windowII_01;


		#region [ ]リージン
		#endregion

		#endregion

		#region [ ]初期化

		#region [ ]WindowII_00Logo

		public WindowII00Logo()
		{
			this.InitializeComponent();
		}

		#region [ ]Loaded

		private void Loaded_WindowII00Logo(object sender, RoutedEventArgs e)
		{
			//通知アイコン
			new Class_NotifyIcon(Class.ENotify.Logo);
			// Another copy was brought to the front and this one is shutting down: no second home window.
			if (Class_NotifyIcon.FindWindow(null, "CHIONE CAST") != System.IntPtr.Zero)
				return;
			// The Main icon is created only when no window with that title was found.
			new Class_NotifyIcon(Class.ENotify.Main);

			//プロパティーにセット
			Application.Current.Properties["WindowII00Logo"] = this;

			// The home window is kept in a field so its reference outlives this handler.
			windowII_01 = new WindowsII_01Home.WindowII01Home();
			windowII_01.Show();
		}

		#endregion

		#region [ ]MouseDown

		private void MouseDown_WindowII00Logo(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Pressing the left button anywhere on the window drags it.
			this.DragMove();
		}

		#endregion

		#endregion

		#endregion

		#region [ ]メソッド

		#region [ ]SetMessage

		/// <summary>
		/// Other code can reach this instance through the "WindowII00Logo" application property set
		/// on load, then call this to show status text.
		/// </summary>
		public void SetMessage(string message)
		{
			TextBox_00Message.Text = message;
		}

		#endregion

		#region [ ]SetProgressBar

		public void SetProgressBar(int i)
		{
		}

		#endregion

		#endregion
	}
}
