/*
 * A WPF user control that forms a media playback toolbar: it exposes its XAML-named child controls
 * (position and download text boxes, slider, stop, play, mute and full-screen buttons) as public
 * properties so a host can wire them up, and fades itself in or out with two animations that start
 * from the grid's current opacity.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Linq;

namespace eBook.Control
{
    public partial class MediaToolbar : UserControl
    {
        public MediaToolbar()
        {
            // Loads the XAML and assigns the named fields the properties return, so the properties
            // return null if read before this runs.
            InitializeComponent();
        }
        #region Properties

        /// <summary>
        /// 媒体播放已进行的百分比
        /// </summary>
        public TextBox TxtViedoPosition
        {
            get { return this.txtVideoPosition; }
            set { this.txtVideoPosition = value; }
        }
        /// <summary>
        /// 媒体的加载百分比
        /// </summary>
        public TextBox TxtDownLoadPercentage
        {
            get { return this.txtDownLoadPercentage; }
            set { this.txtDownLoadPercentage = value; }
        }

        /// <summary>
        /// 媒体播放滑动条
        /// </summary>
        public Slider VideoSlider
        {
            get { return this.videoSlider; }
            set { this.videoSlider = value; }
        }
        /// <summary>
        /// 控制媒体的停止
        /// </summary>
        public Button BtnStop
        {
            get { return this.btnStop; }
            set { this.btnStop = value; }
        }

        /// <summary>
        /// 控制媒体的播放
        /// </summary>
        public System.Windows.Controls.Primitives.ToggleButton BtnPlay
        {
            get { return this.tbPlay; }
            set { this.tbPlay = value; }
        }

        /// <summary>
        /// 控制媒体的静音
        /// </summary>
        public Button BtnMute
        {
            get { return this.btnMute; }
            set { this.btnMute = value; }
        }

        /// <summary>
        /// 媒体双击全屏的按钮
        /// </summary>
        public Button BtnFullScreen
        {
            get { return this.btnFullScreen; }
            set { this.btnFullScreen = value; }
        }
        #endregion
        #region methods
        /// <summary>
        /// 影藏ToolBar
        /// </summary>
        public void HideThisToolbar()
        {
            // The fade starts from the grid's present opacity instead of a fixed value, so calling
            // this mid-show continues smoothly rather than jumping; First() throws if the
            // animation has no keyframes.
            HideAnima.KeyFrames.First().Value = grid.Opacity; //get the current opacity of the toolbar

            HideIt.Begin();
        }

        /// <summary>
        /// 显示toolbar
        /// </summary>
        public void ShowThisToolbar()
        {
            // Same seeding as HideThisToolbar, so a show interrupting a hide resumes from the
            // current fade level.
            ShowAnima.KeyFrames.First().Value = grid.Opacity;
            ShowIt.Begin();
        }

        #endregion
    }
}
