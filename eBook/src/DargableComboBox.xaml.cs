/*
 * Code-behind for a WPF user control; this part of the class declares only a constructor that
 * loads the control's XAML markup.
 */
#region namespaces

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
#endregion

namespace eBook {
	public partial class DargableComboBox : UserControl {

		public DargableComboBox() {
			// Builds the elements declared in XAML, so named elements stay null until this call
			// has run.
			InitializeComponent();
		}//constructor

	}//class
}//namespace
