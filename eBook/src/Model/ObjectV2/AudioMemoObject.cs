/*
 * Shows a fixed recording icon as a whiteboard object and plays an audio clip named by its
 * XFileName. LoadXML resolves that name once: bytes from NoteSourceLoader become an XNA
 * SoundEffect for names containing ".wav" or a MediaElement otherwise, and when no bytes are found
 * a MediaElement is pointed at the URI from Config.GetResourceURI. DrawObject creates the icon
 * Image that ReScaling, SetSize, Resizing and the opacity methods later change, so it must run
 * before any of them. playController, mediaPlay and mediaStop share one playing flag across
 * whichever player exists, and SaveObject writes the base info plus the file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model.ObjectV2
{
    /// <summary>
    /// The object is using for multi-media memo, at droppging page and reading page.
    /// The object displays a recording image and can play or stop its audio clip.
    /// </summary>
    public class AudioMemoObject: WhiteboardObjectBaseV2,ISaveable
    {
        #region [Initial]
        /// <summary>
        /// Recording icon; it is assigned only in DrawObject, so it stays null until DrawObject has
        /// run.
        /// </summary>
        private Image obj = null;
        private string _borderStyle = null;
        private string _shapeStyle = null;
        private string _borderColor = null;
        private double _borderWidth = 0;
        private int _rectangleOrderIndex;


        public string BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }
        public string ShapeStyle
        {
            get { return _shapeStyle; }
            set { _shapeStyle = value; }
        }
        public string BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        public double BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        public int RectangleOrderIndex
        {
            get { return _rectangleOrderIndex; }
            set
            {
                _rectangleOrderIndex = value;
            }
        }

        /// <summary>
        /// Name of the audio source; LoadXML uses it both as the NoteSourceLoader key and as the
        /// resource name, and SaveObject writes it back.
        /// </summary>
        protected string _xFileName;
        private string _xFileNameMapping;

        /// <summary>
        /// Holds the raw "Image" attribute text read by LoadXML.
        /// </summary>
        private string _base64String = null;

        public string XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }

        public string XFileNameMapping
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }

        /// <summary>
        /// Player used when NoteSourceLoader returns no bytes; its Source is a URI built from
        /// XFileName.
        /// </summary>
        MediaElement audioElement;
        /// <summary>
        /// Single playing flag shared by audioElement, media and soundEffectInstance; mediaPlay
        /// sets it and mediaStop clears it.
        /// </summary>
        bool audioElementPlaying = false;
        /// <summary>
        /// Player fed from the loaded bytes when the file name does not contain ".wav".
        /// </summary>
        MediaElement media;
        /// <summary>
        /// XNA effect built from the loaded bytes for ".wav" names; soundEffectInstance is the
        /// instance that is actually played and stopped.
        /// </summary>
        Microsoft.Xna.Framework.Audio.SoundEffect _soundEffect;
        Microsoft.Xna.Framework.Audio.SoundEffectInstance soundEffectInstance;

        /// <summary>
        /// Sets the formatter type name and gives the new object a fresh GUID identifier.
        /// </summary>
        public AudioMemoObject()
        {
            this._FormatterType = "Dorsatro.AddIns.Whiteboard.AudioMemoObjectFormatter";
            this._Identifier = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Loads the base attributes from the element and then builds the icon, so obj exists as
        /// soon as this constructor returns.
        /// </summary>
        public AudioMemoObject(XElement el)
        {
            base.LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Cleared on every mouse press on the icon.
        /// </summary>
        public bool isMoving = false;

        /// <summary>
        /// Runs base initialization and then attaches the mouse-up handler; ReScaling calls this
        /// first on each rescale.
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            base.MouseLeftButtonUp += new MouseButtonEventHandler(AudioMemoObject_MouseLeftButtonUp);
        }


        private void AudioMemoObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stores the press position relative to this object.
            point = e.GetPosition(this);
            isMoving = false;
        }

        private void AudioMemoObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Passes straight through to the base Clicked_X value.
        /// </summary>
        public override double ClickedX
        {
            get
            {
                return this.Clicked_X;
            }
            set
            {
                this.Clicked_X = value;
            }
        }

        /// <summary>
        /// Passes straight through to the base Clicked_Y value.
        /// </summary>
        public override double ClickedY
        {
            get
            {
                return this.Clicked_Y;
            }
            set
            {
                this.Clicked_Y = value;
            }
        }

        /// <summary>
        /// This function is calling, when the page is waitting to do reflowing.
        /// This function is base on target page size and initial taraget size to decide new object's coordinate and size.
        /// These two parameters have same scale ratio
        /// </summary>
        /// <param name="w">Target Page's Width</param>
        /// <param name="h">Target Page's Height</param>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            // Requires DrawObject to have run, because obj is resized below; _InitialTargetSize
            // must also be non-zero or the ratios become infinite or NaN.
            Initial();

            // Ratios describe the object as fractions of the page it was last laid out on, e.g.
            // width 100 on a 500-wide page gives 0.2.
            double ratioW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double ratioH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;

            double ratioX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double ratioY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;


            // Fractions are applied to the new page, e.g. 0.2 of a 1000-wide page gives width 200,
            // and X 50 (ratio 0.1) gives 100.
            double tempW = w * ratioW;
            double tempH = h * ratioH;

            double tempX = w * ratioX;
            double tempY = h * ratioY;


            this.obj.Width = tempW;
            this.obj.Height = tempH;
            this.obj.SetValue(Canvas.LeftProperty, tempX);
            this.obj.SetValue(Canvas.TopProperty, tempY);

            // The new box and page size replace the old ones, so the next rescale starts from this
            // layout rather than the original.
            this._BoundaryPoint.X = tempX;
            this._BoundaryPoint.Y = tempY;
            this._BoundaryPoint.Width = tempW;
            this._BoundaryPoint.Height = tempH;
            this._InitialTargetSize.Width = w;
            this._InitialTargetSize.Height = h;
            obj.Stretch = Stretch.Fill;
        }

        /// <summary>
        /// Builds the box from two drag points in any order: the left and top edges come from
        /// whichever point is smaller. For p1 (100,50) and p2 (40,90), X is 40, width 60, Y is 50
        /// and height 40.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double distanceX = p2.X - p1.X;
            double distanceY = p2.Y - p1.Y;
            if (distanceX < 0)
            {
                // The image stays at offset 0 inside the object; the object position is carried
                // only by OBJ_X and OBJ_Y.
                this.obj.SetValue(Canvas.LeftProperty, 0.0);
                this.obj.Width = Math.Abs(p2.X - p1.X);

                this.OBJ_X = p2.X;
                this.OBJ_W = this.obj.Width;
            }
            else
            {
                this.obj.SetValue(Canvas.LeftProperty, 0.0);
                this.obj.Width = Math.Abs(p2.X - p1.X);
                
                this.OBJ_X = p1.X;
                this.OBJ_W = this.obj.Width;
            }
            
            if (distanceY < 0)
            {
                this.obj.SetValue(Canvas.TopProperty, 0.0);
                this.obj.Height = Math.Abs(p2.Y - p1.Y);

                this.OBJ_Y = p2.Y;
                this.OBJ_H = this.obj.Height;
            }
            else
            {
                this.obj.SetValue(Canvas.TopProperty, 0.0);
                this.obj.Height = Math.Abs(p2.Y - p1.Y);
                
                this.OBJ_Y = p1.Y;
                this.OBJ_H = this.obj.Height;
            }
            // Notifies listeners that the object changed so it can be saved again.
            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Applies a handle drag to the size captured when the drag began; originW and originH are
        /// that starting size and p1 to p2 is the total drag. Handles on the top or left edge
        /// shrink the box as the point moves right or down and move the origin to p2, while right
        /// and bottom handles only change size. Any dimension that would end up at or below 10
        /// rejects the whole step.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
           

            //輔助修正的距離
            double distanceX = p2.X - p1.X;
            // Example for the Right handle with originW 80: dragging from X 200 to 150 gives 30
            // and is applied, while dragging to 125 gives 5 and is rejected.
            double distanceY = p2.Y - p1.Y;
            // Smallest width or height accepted, exclusive: a result of exactly 10 is still
            // rejected.
            double min = 10;
            switch (corner)
            {
                case PositionCorner.Top:
                    {
                        // Moving the top edge down (positive distanceY) reduces the height by the
                        // same amount.
                        double h = originH - distanceY;
                        if (h <= min)
                        {
                            //Reset
                            this.OBJ_H = this.obj.Height;
                        }
                        else
                        {
                            this.OBJ_H = h;
                            this.obj.Height = this.OBJ_H;
                            this.OBJ_Y = p2.Y;
                        }
                        break;
                    }
                case PositionCorner.LeftTop:
                    {
                        double w = originW - distanceX;
                        double h = originH - distanceY;
                        // If either dimension is too small, neither changes, and the origin is
                        // left where it was.
                        if (w <= min || h <= min)
                        {
                            //Reset
                            this.OBJ_W = this.obj.Width;
                            // Rejection only copies the image's current size back into OBJ_W and
                            // OBJ_H; the image itself is not touched.
                            this.OBJ_H = this.obj.Height;
                        }
                        else
                        {
                            this.OBJ_W = w;
                            this.OBJ_H = h;
                            this.obj.Width = this.OBJ_W;
                            this.obj.Height = this.OBJ_H;
                            this.OBJ_X = p2.X;
                            this.OBJ_Y = p2.Y;
                        }
                        break;
                    }
                case PositionCorner.Left:
                    {
                        double w = originW - distanceX;
                        if (w <= min)
                        {
                            //Reset
                            this.OBJ_W = this.obj.Width;
                        }
                        else
                        {
                            this.OBJ_W = w;
                            this.obj.Width = this.OBJ_W;
                            this.OBJ_X = p2.X;
                        }
                        break;
                    }
                case PositionCorner.LeftDown:
                    {
                        double w = originW - distanceX;
                        // For this handle the left edge moves with the pointer while the bottom
                        // edge grows downwards, so only X follows p2.
                        double h = originH + distanceY;
                        if (w <= min || h <= min)
                        {
                            //Reset
                            this.OBJ_W = this.obj.Width;
                            this.OBJ_H = this.obj.Height;
                        }
                        else
                        {
                            this.OBJ_W = w;
                            this.OBJ_H = h;
                            this.obj.Width = this.OBJ_W;
                            this.obj.Height = this.OBJ_H;
                            this.OBJ_X = p2.X;
                        }
                        break;
                    }
                case PositionCorner.RightTop:
                    {
                        double w = originW + distanceX;
                        // For this handle the top edge moves with the pointer, so only Y follows
                        // p2.
                        double h = originH - distanceY;
                        if (w <= min || h <= min)
                        {
                            //Reset
                            this.OBJ_W = this.obj.Width;
                            this.OBJ_H = this.obj.Height;
                            
                        }
                        else
                        {
                            this.OBJ_W = w;
                            this.OBJ_H = h;
                            this.obj.Width = this.OBJ_W;
                            this.obj.Height = this.OBJ_H;
                            this.OBJ_Y = p2.Y;
                        }
                        break;
                    }
                case PositionCorner.Right:
                    {
                        double w = originW + distanceX;
                        if (w <= min)
                        {
                            //Reset
                            this.OBJ_W = this.obj.Width;
                        }
                        else
                        {
                            this.OBJ_W = w;
                            this.obj.Width = this.OBJ_W;
                        }
                        break;
                    }
                case PositionCorner.RightDown:
                    {
                        // Bottom-right grows with the drag in both directions and never moves the
                        // origin.
                        double w = originW + distanceX;
                        double h = originH + distanceY;
                        if (w <= min || h <= min)
                        {
                            //Reset
                            this.OBJ_W = this.obj.Width;
                            this.OBJ_H = this.obj.Height;
                            
                        }
                        else
                        {
                            this.OBJ_W = w;
                            this.OBJ_H = h;
                            this.obj.Width = this.OBJ_W;
                            this.obj.Height = this.OBJ_H;
                        }
                        break;
                    }
                case PositionCorner.Bottom:
                    {
                        double h = originH + distanceY;
                        if (h <= min)
                        {
                            //Reset
                            this.OBJ_H = this.obj.Height;
                        }
                        else
                        {
                            this.OBJ_H = h;
                            this.obj.Height = this.OBJ_H;
                        }
                        break;
                    }
            }
            // Runs for every corner value, including any not matched above, so DirtyEvent is
            // raised even when nothing changed.
            obj.Stretch = Stretch.Fill;
            if (DirtyEvent != null)
                DirtyEvent(this, EventArgs.Empty);
        }

        public override void LoadXML(XElement el)
        {
            // Base attributes are read before the audio source, which is chosen only from the
            // XFileName attribute.
            baseLoadXML(el);
            
            if (el.Attribute("Image") != null)
            {
                _base64String = el.Attribute("Image").Value;
            }
            if (el.Attribute("XFileName") != null)
            {
                this.XFileName = el.Attribute("XFileName").Value;

                // Looks up the clip bytes by file name; a null result means they must be found
                // through the resource URI instead.
                byte[] xnoteSource = NoteSourceLoader.NoteLoader.GetSource(XFileName);

                if(xnoteSource != null )   // 表示有找到啦
                {
                    // The test is a case-sensitive substring match anywhere in the name, so
                    // "memo.WAV" goes to the MediaElement branch.
                    if (_xFileName.Contains(".wav"))
                    {
                        System.IO.MemoryStream stream = new System.IO.MemoryStream(xnoteSource, 0,
                                xnoteSource.Length);

                        _soundEffect = Microsoft.Xna.Framework.Audio.SoundEffect.FromStream(stream);
                        // Only this instance is played and stopped later; the SoundEffect itself
                        // is kept just to test whether this branch was taken.
                        soundEffectInstance = _soundEffect.CreateInstance();
                    }else
                    {
                        System.IO.MemoryStream stream = new System.IO.MemoryStream(xnoteSource, 0,
                                xnoteSource.Length);

                        media = new MediaElement();
                        media.SetSource(stream);
                        // Playback starts only through mediaPlay.
                        media.AutoPlay = false;
                    }
                }
                else  // defalt source  = dropping_page, and path = XFileName.mapping.
                {
                    string xfileUri = Config.GetResourceURI(XFileName).ToString();
                    // A URI string beginning with "/" is treated as relative; anything else must
                    // parse as an absolute URI or the Uri constructor throws.
                    Uri uri = xfileUri.Substring(0, 1) == "/" ? new Uri(xfileUri, UriKind.Relative) : new Uri(xfileUri, UriKind.Absolute);
                    audioElement = new MediaElement();
                    audioElement.Source = uri;
                }
                
                
            }
        }
        
        /// <summary>
        /// Creates a new icon Image sized to the stored boundary and copies that boundary into
        /// OBJ_X, OBJ_Y, OBJ_W and OBJ_H. Each call adds another Image to Children.
        /// </summary>
        public override void DrawObject()
        {
            System.Windows.Media.Imaging.BitmapImage bimg = new System.Windows.Media.Imaging.BitmapImage(new Uri("/eBook;component/Images/recordingObject.png", UriKind.Relative));
            obj = new Image();
            obj.Source = bimg;
            obj.Stretch = Stretch.Fill;
            obj.Width = _BoundaryPoint.Width;
            obj.Height = _BoundaryPoint.Height;
            
            this.OBJ_W = _BoundaryPoint.Width;
            this.OBJ_H = _BoundaryPoint.Height;
            this.OBJ_X = BoundaryPoint.X;
            this.OBJ_Y = BoundaryPoint.Y;

            this.Children.Add(obj);

            // The press handler is attached to the icon, not to the whole object.
            obj.MouseLeftButtonDown += new MouseButtonEventHandler(AudioMemoObject_MouseLeftButtonDown);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Highlighting and the priority notification happen only while GetPriorityEvent has a
            // subscriber.
            if (GetPriorityEvent != null)
            {
                this.SetBackgroundColor(true);
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.SetBackgroundColor(false);
        }

        /// <summary>
        /// The hover tint is applied only when at least one of the size, move, erase or change
        /// permissions is set; hiding it always restores full opacity.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable) obj.Opacity = 0.8;
            }else
            {
                obj.Opacity = 1.0;
            }
        }

        //for saving
        public XElement SaveObject()
        {
            XElement root = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(root);
            //幾何圖形特有
            root.Add(new XAttribute("ShapeStyle", "Rectangle"));
            root.Add(new XAttribute("XFileName", _xFileName));            
            return root;
        }

        /// <summary>
        /// Only the logical position changes; the icon's Canvas offsets stay at 0 inside the
        /// object.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        /// <summary>
        /// Selection dims the icon to 0.5, more than the 0.8 hover tint, and deselection restores
        /// full opacity.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                obj.Opacity = 0.5;
            }
            else
            {
                obj.Opacity = 1.0;
            }
        }

        /// <summary>
        /// Toggles on the shared flag: the first call plays, the next stops, and so on.
        /// </summary>
        public void playController()
        {
            if (audioElementPlaying == false)
            {
                mediaPlay();
            }
            else
            {
                mediaStop();
            }
        }


        /// <summary>
        /// Each player is tried in turn and starts only while the shared flag is still false, so
        /// when more than one player exists only the first one checked starts. With no player
        /// loaded, nothing plays and the flag stays false.
        /// </summary>
        public void mediaPlay()
        {
            if (audioElement != null)
            {
                if (audioElementPlaying == false)
                {
                    audioElement.Play();
                    audioElementPlaying = true;
                    // The URI-based player is added to Children after Play is called, and only
                    // once.
                    if (audioElement.Parent == null) this.Children.Add(audioElement);
                }
            }

            if (media != null)
            {
                if (audioElementPlaying == false)
                {
                    // The byte-based player is added to Children before Play is called and stays
                    // there after stopping.
                    if (media.Parent == null) this.Children.Add(media);
                    media.Play();
                    audioElementPlaying = true;
                }
            }

            if (_soundEffect != null)
            {
                if (audioElementPlaying == false)
                {
                    soundEffectInstance.Play();
                    audioElementPlaying = true;
                }
            }
        }

        /// <summary>
        /// Stops whichever player clears the shared flag first; later players then see it false and
        /// are skipped.
        /// </summary>
        public void mediaStop()
        {
            if (audioElement != null)
            {
                if (audioElementPlaying == true)
                {
                    audioElementPlaying = false;
                    audioElement.Stop();
                    // The URI-based player is removed from Children on stop, so mediaPlay adds it
                    // again on the next play.
                    if (audioElement.Parent != null) this.Children.Remove(audioElement);
                }
            }

            if (media != null)
            {
                if (audioElementPlaying == true)
                {
                    audioElementPlaying = false;
                    media.Stop();
                }
            }

            if (_soundEffect != null)
            {
                if (audioElementPlaying == true)
                {
                    audioElementPlaying = false;
                    soundEffectInstance.Stop();
                }
            }
        }

        #endregion
    }
}
