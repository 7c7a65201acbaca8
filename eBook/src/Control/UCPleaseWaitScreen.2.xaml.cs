/*
 * Loading screen control that, after loading its XAML, switches the loading image to a packaged
 * logo when the project version is "1".
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using eBook.Utility;

namespace eBook.Control
{
    public partial class UCPleaseWaitScreen : UserControl
    {
        public UCPleaseWaitScreen()
        {
            InitializeComponent();
            if (Config.ProjectVersion == "1")
                imgLoading.Source = new ImageSourceConverter().ConvertFromString(@"/eBook;component/Images/Q/SynoFen_LOGO.png") as ImageSource;
        }
        public void PlayICONAnimation()
        {
        }

    }
}
