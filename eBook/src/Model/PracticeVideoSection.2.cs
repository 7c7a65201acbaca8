/*
 * Shows a practice video inside a canvas, or a background image when there is no video file. The
 * XML constructor loads attributes through the base LoadXML and then builds the content with the
 * DrawObject declared here, which passes the stored video name to CombineVideoFile. The media
 * element is sized from the initial boundary rectangle read from XML, so LoadXML must run before
 * any drawing. Initial records the parent canvas position and size, and falls back to the
 * motherboard size when there is no parent.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Object;
using System.Windows.Threading;

namespace eBook.Model
{
    public class PracticeVideoSection : VideoSection, ISection
    {
        public PracticeVideoSection()
        {

        }
        public PracticeVideoSection(XElement el)
        {
            this.LoadXML(el);
            this.DrawObject();          
        }

        /// <summary>
        /// Reads the parent's position and size from the Canvas and FrameworkElement dependency
        /// properties. GetValue returns object, so each cast expects a double to be stored there.
        /// </summary>
        new public void Initial() //playcontrol open book then draw  object then can use position target position
        {
            if (this.Parent != null)
            {
                this._ParentX = (double)this.Parent.GetValue(Canvas.LeftProperty);
                this._ParentY = (double)this.Parent.GetValue(Canvas.TopProperty);
                this._ParentWidth = (double)this.Parent.GetValue(FrameworkElement.WidthProperty);
                this._ParentHeight = (double)this.Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                this._ParentX = 0;
                this._ParentY = 0;
                this._ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                this._ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        /// <summary>
        /// Declared with new rather than override, so a call made through a VideoSection reference
        /// runs the base DrawObject instead. Autoplay is off here, so the video waits for an
        /// explicit play.
        /// </summary>
        new public void DrawObject()
        {
            
            this.Children.Clear();
            CombineVideoFile(_VideoFileName, false);            
                      
        }
             
        private void MediaStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hides the base SetVolume, which has no null check. This version does nothing when no
        /// player exists yet, but a call through a VideoSection reference still runs the base
        /// method.
        /// </summary>
        public new void SetVolume(double volume) 
        {
            if (this._ObjMedia != null)
                this._ObjMedia.Volume = volume;
        }
       
        

        /// <summary>
        /// Clears the children and resets _IsPlaying first, so a repeated call never leaves an
        /// older player or image behind. The media source is resolved from _VideoFileName, and
        /// FileName only decides whether a player is built at all.
        /// </summary>
        public void CombineVideoFile(string FileName, bool IsAutoPlay)
        {
            this.Children.Clear();
            this._IsPlaying = false;
            if (_ObjMedia != null)
            {
                // Detaches the handler from the old player before it is replaced, so the dropped
                // element no longer calls back into this section.
                _ObjMedia.CurrentStateChanged -= new RoutedEventHandler(MediaStateChanged);
            }
            if (FileName != "")
            {   
                _ObjMedia = new MediaElement();
                _ObjMedia.CurrentStateChanged += new RoutedEventHandler(MediaStateChanged);               

                _ObjMedia.Volume = 1;
                _ObjMedia.AutoPlay = IsAutoPlay;
                _IsPlaying = IsAutoPlay;

                string s = (Config.GetResourceURI(_VideoFileName)).ToString();
                // A resolved resource path that starts with "/" becomes a relative URI, and any
                // other path is treated as absolute.
                _ObjMedia.Source = s.Substring(0, 1) == "/" ? new Uri(s, UriKind.Relative) : new Uri(s, UriKind.Absolute);

                _ObjMedia.Width = this._InitialBoundaryPoint.Width;
                _ObjMedia.Height = this._InitialBoundaryPoint.Height;
                _ObjMedia.Stretch = System.Windows.Media.Stretch.Fill;
                this.Children.Add(this._ObjMedia);
                Canvas.SetZIndex(this._ObjMedia, 15);
            }
            else
            {
                this._ObjMedia = null;
            }
            if (this._ObjMedia == null) 
            {
                Image bmi = null;
                BitmapImage bitmapimg = null;
                // Background references carry a "#Ref-" prefix. Stripping it gives the identifier
                // that is matched against the project's images, and only the first match is used.
                string bgImageRandom = this._BackgroundImage.ToString().Replace("#Ref-","");
                foreach (ProjectImage img in PlayFunction.ProjectImages)
                {
                    if (img.Identifier == bgImageRandom)
                    {
                        string s = (Config.GetResourceURI(bgImageRandom)).ToString();
                        bitmapimg = s.Substring(0, 1) == "/" ? new BitmapImage(new Uri(s, UriKind.Relative)) : new BitmapImage(new Uri(s, UriKind.Absolute));
                        
                        break;
                    }
                }
                if (bitmapimg != null) {

                    bmi = new Image();
                    bmi.Source = bitmapimg;
                    bmi.Width = this.Width;
                    bmi.Height = this.Height;
                    
                    bmi.SetValue(Canvas.LeftProperty, 0.0);
                    bmi.SetValue(Canvas.TopProperty, 0.0); 

                    bmi.Stretch = System.Windows.Media.Stretch.Fill;
                    this.Children.Add(bmi);
                }
            }
        }
        #region Same

        /// <summary>
        /// Forwards to the element Name inherited through VideoSection, not to the _Name field that
        /// LoadXML fills.
        /// </summary>
        string ISection.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }


        #endregion
    }
}
