/*
 * Clicking flips the Silverlight host between full-screen and windowed display.
 */
using System.Windows;
using System.Windows.Controls;

using eBook.Utility;
using SocketLibrary;

namespace eBook.Buttons.ClickFunction {
	public class FullScreen : ButtonClick {
		public void click() {
			Application.Current.Host.Content.IsFullScreen = !Application.Current.Host.Content.IsFullScreen;
		}
	}
}
