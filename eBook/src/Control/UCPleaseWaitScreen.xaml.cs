/*
 * Shows a loading screen. After the XAML content is built, a project version of "1" swaps in a
 * different logo image from the application's embedded resources in place of the default one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Windows.Markup;

using System.Windows.Controls.Primitives;

using SLMitsuControls;
using System.IO.IsolatedStorage;
using eBook.Utility;

namespace eBook.Control
{
    public partial class UCPleaseWaitScreen : UserControl
    {

        public UCPleaseWaitScreen()
        {
            InitializeComponent();
            if (Config.ProjectVersion == "1")
                imgLoading.Source = ((new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Q/SynoFen_LOGO.png") as ImageSource);
        }

        public void PlayICONAnimation()
        {
        }
    }
}
