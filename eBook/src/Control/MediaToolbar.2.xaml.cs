/*
 * Exposes the toolbar's named child controls (the video-position and download-percentage text
 * boxes, the seek slider, and the stop, play and mute buttons) as public properties so that code
 * outside the control can reach them. The fields behind these properties are filled by
 * InitializeComponent, so the getters return null until the constructor has run. Each setter only
 * swaps the field reference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace eBook.Control
{
    public partial class MediaToolbar : UserControl
    {
        /// <summary>
        /// Builds the control from its markup, which creates every element that the properties
        /// below return.
        /// </summary>
        public MediaToolbar()
        {
            InitializeComponent();
        }

        public TextBox TxtViedoPosition
        {
            get
            {
                return txtVideoPosition;
            }
            set
            {
                // Assigning here changes only which object the property returns; the text box
                // already placed in the layout stays where it is.
                this.txtVideoPosition = value;
            }
        }

        public TextBox TxtDownLoadPercentage
        {
            get
            {
                return txtDownLoadPercentage;
            }
            set
            {
                this.txtDownLoadPercentage = value;
            }
        }

        public Slider VideoSlider
        {
            get
            {
                return videoSlider;
            }
            set
            {
                this.videoSlider = value;
            }
        }


       
        public Button BtnStop
        {
            get
            {
                return btnStop;
            }
            set
            {
                this.btnStop = value;
            }
        }

        /// <summary>
        /// Play is a ToggleButton rather than a Button, so callers can read its checked state to
        /// tell play from pause.
        /// </summary>
        public ToggleButton BtnPlay
        {
            get
            {
                return tbPlay;
            }
            set
            {
                this.tbPlay = value;
            }
        }

        public Button BtnMute
        {
            get
            {
                return btnMute;
            }
            set
            {
                this.btnMute = value;
            }
        }
    }
}
