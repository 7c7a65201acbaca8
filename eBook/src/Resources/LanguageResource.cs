/*
 * Exposes one static Localization instance for binding and switches the UI culture on request.
 * ChangeCulture sets the thread's CurrentUICulture and then raises PropertyChanged for
 * "Localization" so that bindings read the strings again.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Resources;
using System.Windows.Resources;
using eBook.Utility;
using System.Windows.Ink;

namespace eBook.Resources
{
	public class LanguageResource : INotifyPropertyChanged
	{
		private static Localization _Localization = new Localization();

		public Localization Localization
		{
			get
			{
				return _Localization;
			}
		}

		public void ChangeCulture(string culture)
		{
			// An unknown culture name throws here, before the event is raised.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture);
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs("Localization"));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
