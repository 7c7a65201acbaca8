/*
 * Shows a video clip on a whiteboard page, with a playback toolbar along its bottom edge, and
 * saves it to and rebuilds it from XML. Each constructor puts a MediaElement and a MediaToolbar
 * into an inner Canvas and links the two through a ClassPlayMedia. The video can come from a path,
 * from a stream or a dialog-chosen file copied into the book's isolated storage, or from an
 * existing MediaElement. When built from XML, LoadXML fills the fields and DrawObject builds empty
 * controls, and then the Loaded event calls LoadVideo. LoadVideo tries the attached path first,
 * then isolated storage, then a resource URI. Resizing, ReScaling and SyncSize keep the container,
 * toolbar and media laid out together.
 */
using eBook.Resources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.IO;
using eBook.Control;
using eBook.Utility;
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    /// <summary>
    /// SaveObject and LoadXML use the same attribute names, with three exceptions: ShapeStyle is
    /// always saved as Rectangle, BorderWidth is written from _PixelSize but read back into
    /// _BorderWidth, and Stream is always saved empty.
    /// </summary>
    public class VideoObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        #region Private Fileds
        /// <summary>
        /// Created by the path, stream and dialog constructors, by DrawObject, or on demand by
        /// LoadVideo. The parameterless constructor leaves it null, and so does the path
        /// constructor when it gets an empty path. Stop, SetBackgroundColor and Initial1 use it
        /// without a null check.
        /// </summary>
        private MediaElement _media;
        /// <summary>
        /// Placed on the bottom edge of _container by SyncSize. SyncSize dereferences it, so it
        /// must exist before any resize.
        /// </summary>
        private MediaToolbar _toolbar;
        private string _BorderStyle;
        private string _ShapeStyle;
        private string _BorderColor;
        private double _BorderWidth;
        private int _RectangleOrderIndex;
        private string _Description;
        private string _VideoFileName;
        /// <summary>
        /// Read-only stream over the isolated-storage copy of the video. It stays open so that
        /// ReScaling and LoadVideo can hand it to SetSource again. VideoObject_Loaded also checks
        /// whether it is null to tell whether the storage lookup found the file.
        /// </summary>
        private FileStream _filestream;
        private OpenFileDialog openFileDialog1;
        #endregion



        #region Public Property
        public string BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; } }
        public string ShapeStyle { get { return _ShapeStyle; } set { _ShapeStyle = value; } }
        public string BorderColor { get { return _BorderColor; } set { _BorderColor = value; } }
        public double BorderWidth { get { return _BorderWidth; } set { _BorderWidth = value; } }
        public int RectangleOrderIndex { get { return _RectangleOrderIndex; } set { _RectangleOrderIndex = value; } }

        /// <summary>
        /// Maps the overridden click coordinates onto the base class fields Clicked_X and
        /// Clicked_Y.
        /// </summary>
        public override double ClickedX { get { return Clicked_X; } set { Clicked_X = value; } }
        public override double ClickedY { get { return Clicked_Y; } set { Clicked_Y = value; } }

        public MediaElement MediaObject { get { return _media; } set { _media = value; } }
        public string Description { get { return _Description; } set { _Description = value; } }
        /// <summary>
        /// Holds the name returned by SaveFileToIsolatedstorage, or the name read from XML.
        /// LoadVideo uses it both as the isolated-storage file name and as the resource name in the
        /// uri branch. An empty string means no stored copy.
        /// </summary>
        public string VideoFileName
        {
            get
            {
                return _VideoFileName;
            }
            set
            {


                _VideoFileName = value;
            }
             
        }
        string fm;
        /// <summary>
        /// When this is non-empty, VideoObject_Loaded loads from it first, turning it into a URI
        /// through IO.TryToGetAbsluteUri. SaveObject writes it as an empty string when it is null.
        /// </summary>
        public string AttachedVideoFilePath
        {
            get { return fm; }
            set { fm = value; }
        }

        #endregion

        /// <summary>
        /// Inner canvas holding the media and then the toolbar. Its Width and Height are the size
        /// currently shown, and Resizing falls back to them when a drag would go too small.
        /// </summary>
        Canvas _container;

        bool IsMouseDown = false;

        /// <summary>
        /// Links _toolbar to _media. Each constructor that builds controls replaces it with a new
        /// instance over the current pair.
        /// </summary>
        ClassPlayMedia _medoaPlayControl = null;

        #region Uninitial
        /// <summary>
        /// Only wires the mouse button handlers. It builds no container, media or toolbar, so
        /// layout and playback members cannot work on such an instance until those exist.
        /// </summary>
        public VideoObjectV2()
        {
            // Removing the handler before adding it keeps exactly one subscription. The same -=/+=
            // pattern is used everywhere here because several paths wire the same handlers again,
            // for example Initial1 after a constructor.
            this.MouseLeftButtonDown -= this.VideoObject_MouseLeftButtonDown;
            this.MouseLeftButtonDown += this.VideoObject_MouseLeftButtonDown;

            this.MouseLeftButtonUp -= this.VideoObject_MouseLeftButtonUp;
            this.MouseLeftButtonUp += this.VideoObject_MouseLeftButtonUp;
        }

        /// <summary>
        /// With an empty path, only _container is created, and it is not added to Children. With a
        /// real path, failures go to _media_MediaFailed, which shows the unsupported-type message
        /// and removes the object.
        /// </summary>
        public VideoObjectV2(string videofilepath)
        {
            _container = new Canvas();

            if (videofilepath != "")
            {
                AttachedVideoFilePath = videofilepath;
                _media = new MediaElement();
                // The Source is set here. Because of that, the later Loaded call to
                // LoadVideo(false, "attached") finds Source non-null and skips loading and
                // ReAddinCanvas, unless a failure has cleared Source in the meantime.
                _media.Source = IO.TryToGetAbsluteUri(AttachedVideoFilePath);
                _media.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(_media_MediaFailed);
                _container.Children.Add(_media);

                _toolbar = new MediaToolbar();
                _container.Children.Add(_toolbar);
                this.Children.Add(_container);

                if (_medoaPlayControl != null)
                {
                    _medoaPlayControl.Dispose();
                    _medoaPlayControl = null;
                }
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
                Initial1();

                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseEnter += new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
                this.MouseLeave += new MouseEventHandler(OnMouseLeave);
                this.Loaded += this.VideoObject_Loaded;
                // Stops playback whenever the page-change event fires. Only this constructor
                // subscribes here, and _media_Unloaded removes the subscription again.
                PlayFunction.OnBookSheetIndexChanged += StopWhenHide;
                _media.Unloaded += new RoutedEventHandler(_media_Unloaded);
                
                return;
            }
        }

        /// <summary>
        /// Handles failure for path-based sources. After the message, the Source is cleared and
        /// this object is removed from its parent, which must be a Canvas at that moment for the
        /// removal to go through.
        /// </summary>
        void _media_MediaFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
           MessageBox.Show(eBook.Resources.Localization.NoSupportVideoType);
            _media.Source = null;
            (((Parent as Canvas).Children) as UIElementCollection).Remove(this);
        }

        /// <summary>
        /// Same removal as _media_MediaFailed but without the message. It is used for stream,
        /// dialog and XML-loaded sources.
        /// </summary>
        void _media_MediaFailed_loadfail(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            _media.Source = null;
            (((Parent as Canvas).Children) as UIElementCollection).Remove(this);
        }

        /// <summary>
        /// Copies the stream into isolated storage first. If an empty name comes back, nothing else
        /// is built and the object stays an empty container that is not attached.
        /// </summary>
        public VideoObjectV2(FileStream filestream)
        {
            _container = new Canvas();

            _VideoFileName = IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, filestream);
            if (_VideoFileName != "")
            {
                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_VideoFileName, FileMode.Open, FileAccess.Read);
                _media = new MediaElement();
                // The failure handler is attached before SetSource, so a failure for this source
                // reaches it.
                _media.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(_media_MediaFailed_loadfail);      
                _media.SetSource(_filestream);
                _container.Children.Add(_media);
                _toolbar = new MediaToolbar();
                _container.Children.Add(_toolbar);
                this.Children.Add(_container);
                
                if (_medoaPlayControl != null)
                {
                    _medoaPlayControl.Dispose();
                    _medoaPlayControl = null;
                }
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
                  Initial1();
                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseEnter += new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
                this.MouseLeave += new MouseEventHandler(OnMouseLeave);
                this.Loaded += this.VideoObject_Loaded;
                

            }
        }

        /// <summary>
        /// Drops the page-change subscription once the media leaves the visual tree, so that event
        /// no longer reaches this object.
        /// </summary>
        void _media_Unloaded(object sender, RoutedEventArgs e)
        {
            PlayFunction.OnBookSheetIndexChanged -= StopWhenHide;
        }

        /// <summary>
        /// Wraps a MediaElement that already exists. No MediaFailed or Loaded handler is attached,
        /// so LoadVideo never runs for this path and the element keeps whatever source it already
        /// had.
        /// </summary>
        public VideoObjectV2(MediaElement mediaelement)
        {
            _container = new Canvas();
            _media = mediaelement;
            _toolbar = new eBook.Control.MediaToolbar();
            _container.Children.Add(_media);
            _container.Children.Add(_toolbar);
         
            this.Children.Add(_container);

            if (_medoaPlayControl != null)
            {
                _medoaPlayControl.Dispose();
                _medoaPlayControl = null;
            }
            _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
            Initial1();

            this.MouseLeftButtonDown -= this.VideoObject_MouseLeftButtonDown;
            this.MouseLeftButtonDown += this.VideoObject_MouseLeftButtonDown;

            this.MouseLeftButtonUp -= this.VideoObject_MouseLeftButtonUp;
            this.MouseLeftButtonUp += this.VideoObject_MouseLeftButtonUp;

            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }
    
        //牽涉到檔案IO要用stream進行存取
        public VideoObjectV2(OpenFileDialog openFileDialog)
        {
            // The chosen FileInfo is copied into isolated storage. Only when a non-empty name
            // comes back is the 150 by 150 container built and the copy opened as the media's
            // source.
            openFileDialog1 = openFileDialog;
            FileInfo runFile = openFileDialog1.File;
            _VideoFileName = IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, runFile);

            if (_VideoFileName != "")
            {
                _container = new Canvas();

                _container.Width = 150;
                _container.Height = 150;
                _media = new MediaElement();
                _media.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(_media_MediaFailed_loadfail);
                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_VideoFileName, FileMode.Open, FileAccess.Read);
                _media.SetSource(_filestream);
                
                _toolbar = new MediaToolbar();
                _container.Children.Add(_media);
                _container.Children.Add(_toolbar);
                this.Children.Add(_container);
                
                if (_medoaPlayControl != null)
                {
                    _medoaPlayControl.Dispose();
                    _medoaPlayControl = null;
                }
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
                Initial1();
                this.MouseLeftButtonDown -= this.VideoObject_MouseLeftButtonDown;
                this.MouseLeftButtonDown += this.VideoObject_MouseLeftButtonDown;

                this.MouseLeftButtonUp -= this.VideoObject_MouseLeftButtonUp;
                this.MouseLeftButtonUp += this.VideoObject_MouseLeftButtonUp;

                this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
                this.MouseEnter += new MouseEventHandler(OnMouseEnter);
                this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
                this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            }
        }


        /// <summary>
        /// LoadXML must run before DrawObject, because the Loaded handler that DrawObject attaches
        /// reads the names LoadXML filled in. Initial1 is not called, so its defaults are not
        /// applied, and the fields keep what LoadXML set.
        /// </summary>
        public VideoObjectV2(XElement el)
        {
            LoadXML(el);
            DrawObject();
            this.MouseLeftButtonDown -= this.VideoObject_MouseLeftButtonDown;
            this.MouseLeftButtonDown += this.VideoObject_MouseLeftButtonDown;

            this.MouseLeftButtonUp -= this.VideoObject_MouseLeftButtonUp;
            this.MouseLeftButtonUp += this.VideoObject_MouseLeftButtonUp;
        }

        /// <summary>
        /// Fixes the fallback order for the source. If AttachedVideoFilePath is set, only it is
        /// used. Otherwise isolated storage is tried, and the resource URI is used only when no
        /// stream was opened. For example, a VideoFileName missing from storage leaves _filestream
        /// null, so the uri branch builds the source from Config.
        /// </summary>
        private void VideoObject_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(AttachedVideoFilePath))
                LoadVideo(false,"attached");
            else
            {
                LoadVideo(false, "iso"); // 先以iso檢查，若iso遺失則改以uri(load prj script read)
                if (_filestream == null)
                {
                    LoadVideo(false, "uri");
                }
            }
        }
        #endregion

        #region Resize
        /// <summary>
        /// p1 is where the drag started, p2 is the current point, and originW and originH are the
        /// size at drag start. Dragging a top or left edge shrinks the size by the delta and moves
        /// OBJ_Y or OBJ_X to p2; dragging a right or bottom edge grows it. If the result on any
        /// dragged axis is 10 or less, OBJ_W and OBJ_H are reset to the container's current size
        /// and the position is left alone. For example, with originW 200 and a Left drag from x 50
        /// to x 80, the width becomes 170 and OBJ_X becomes 80. A drag to x 245 gives 5, so the
        /// width stays.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double xChangedValue = p2.X - p1.X;
            double yChangedValue = p2.Y - p1.Y;
            double minObjWH = 10;
            double tempW, tempH;
            switch (corner)
            {
                case PositionCorner.Top:
                    tempH = originH - yChangedValue;
                    if (tempH <= minObjWH)
                    {
                        OBJ_H = _container.Height;
                    }
                    else
                    {
                        OBJ_H = tempH;
                        _container.Height = OBJ_H;
                        OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.LeftTop:
                    tempW = originW - xChangedValue;
                    tempH = originH - yChangedValue;
                    if (tempW <= minObjWH || tempH <= minObjWH)
                    {
                        OBJ_W = _container.Width;
                        OBJ_H = _container.Height;
                    }
                    else
                    {
                        OBJ_W = tempW;
                        OBJ_H = tempH;
                        _container.Width = OBJ_W;
                        _container.Height = OBJ_H;
                        OBJ_X = p2.X;
                        OBJ_Y = p2.Y;
                    }
                    break;

                case PositionCorner.Left:
                    tempW = originW - xChangedValue;
                    if (tempW <= minObjWH)
                    {
                        OBJ_W = _container.Width;
                    }
                    else
                    {
                        OBJ_W = tempW;
                        _container.Width = OBJ_W;
                        OBJ_X = p2.X;
                    }
                    break;

                // Width changes from the left edge and height from the bottom, so only OBJ_X
                // follows the pointer.
                case PositionCorner.LeftDown:
                    tempW = originW - xChangedValue;
                    tempH = originH + yChangedValue;
                    if (tempW <= minObjWH || tempH <= minObjWH)
                    {
                        OBJ_W = _container.Width;
                        OBJ_H = _container.Height;
                    }
                    else
                    {
                        OBJ_W = tempW;
                        OBJ_H = tempH;
                        _container.Width = OBJ_W;
                        _container.Height = OBJ_H;
                        OBJ_X = p2.X;
                    }
                    break;

                case PositionCorner.RightTop:
                    tempW = originW + xChangedValue;
                    tempH = originH - yChangedValue;
                    if (tempW <= minObjWH || tempH <= minObjWH)
                    {
                        OBJ_W = _container.Width;
                        OBJ_H = _container.Height;
                    }
                    else
                    {
                        OBJ_W = tempW;
                        OBJ_H = tempH;
                        _container.Width = OBJ_W;
                        _container.Height = OBJ_H;
                        OBJ_Y = p2.Y;
                    }
                    break;
                case PositionCorner.Right:
                    tempW = originW + xChangedValue;
                    if (tempW <= minObjWH)
                    {
                        OBJ_W = _container.Width;
                    }
                    else
                    {
                        OBJ_W = tempW;
                        _container.Width = OBJ_W;
                    }
                    break;
                case PositionCorner.RightDown:
                    tempW = originW + xChangedValue;
                    tempH = originH + yChangedValue;
                    if (tempW <= minObjWH || tempH <= minObjWH)
                    {
                        OBJ_W = _container.Width;
                        OBJ_H = _container.Height;
                    }
                    else
                    {
                        OBJ_W = tempW;
                        OBJ_H = tempH;
                        _container.Width = OBJ_W;
                        _container.Height = OBJ_H;
                    }
                    break;
                case PositionCorner.Bottom:
                    tempH = originH + yChangedValue;
                    if (tempH <= minObjWH)
                    {
                        OBJ_H = _container.Height;
                    }
                    else
                    {
                        OBJ_H = tempH;
                        _container.Height = OBJ_H;
                    }
                    break;
                default:
                    break;
            }
            // Always runs, even when a case kept the old size, so the toolbar and media follow
            // whatever OBJ_W and OBJ_H now hold.
            SyncSize();
        }
        #endregion

        
        public override void Initial()
        {
            base.Initial();
        }
        /// <summary>
        /// Needs _media to be set already, since its first lines write to it. A _VideoFileName set
        /// earlier by the stream or dialog constructor is kept; only a null or empty one becomes an
        /// empty string.
        /// </summary>
        public void Initial1()//為了怕跟base.Initial() 重複，故改名為Initial1()
        {
            _media.AutoPlay = false;
            _media.Stretch = Stretch.Fill;
            _FormatterType = "VideoObject";
            // Hashes a fresh GUID, so every object built through this method gets a different
            // identifier.
            _Identifier = MD5Core.GetHashString("VideoObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _BorderColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _BorderStyle = "Solid";
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "VideoObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            if (string.IsNullOrEmpty(_VideoFileName))
            {
                _VideoFileName = "";
            }
            _Description = "";
            // 下面幾行並非預設值，但為了求速度與不做大更動，一率寫在這裡
             this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }
        private void VideoObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void VideoObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        #region Sizing Function

        /// <summary>
        /// Maps the stored bounds from the previous parent size onto the new one, then records the
        /// new parent size as the reference for the next call. For example, X 100 and Width 200
        /// under an 800-wide reference, with a new parent 1200 wide, give scales of 0.125 and 0.25,
        /// so realX is 150 and realW is 300. A zero reference size gives non-finite values instead
        /// of an exception, because the math is double division.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            try
            {
                double ScaleW = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double ScaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;

                double ScaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
                double ScaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;

                double realW = _ParentWidth * ScaleW;
                double realH = _ParentHeight * ScaleH;
                double realX = _ParentWidth * ScaleX;
                double realY = _ParentHeight * ScaleY;

                if (_container != null)
                {
                    _container.Width = realW;
                    _container.Height = realH;
                    _container.SetValue(Canvas.LeftProperty, realX);
                    _container.SetValue(Canvas.TopProperty, realY);
                    _container.Visibility = Visibility.Visible;
                }

                _BoundaryPoint.X = realX;
                _BoundaryPoint.Y = realY;
                _BoundaryPoint.Width = realW;
                _BoundaryPoint.Height = realH;

                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;

                // Hands the open stream to the media again after the layout change, when a
                // stream-based source exists.
                if (_filestream != null)
                {

                    if (_media != null)
                    {
                        _media.SetSource(_filestream);
                    }
                }


                // Runs last. When OBJ_W and OBJ_H are both positive, it replaces the container
                // size set above with those values and moves the container back to 0,0.
                SyncSize();
            }
            catch (Exception)
            {
                throw;
            }

        }
        #endregion
        #region Make Whiteboard Media object
        /// <summary>
        /// Does nothing unless OBJ_W and OBJ_H are both positive. The toolbar is a tenth of the
        /// container height, capped at 30, and the media fills the rest above it. For example, a
        /// 400 by 200 container gives a 20-high toolbar at top 180, 18 by 18 buttons and a 400 by
        /// 180 media. A 600-high container gives 60, which is capped to 30, leaving a media height
        /// of 570.
        /// </summary>
        public void SyncSize()
        {
            if (OBJ_W > 0 && OBJ_H > 0)
            {
                _container.Width = OBJ_W;
                _container.Height = OBJ_H;
                _container.SetValue(Canvas.LeftProperty, (double)0);
                _container.SetValue(Canvas.TopProperty, (double)0);

                _toolbar.Height = _container.Height / 10;
                if (_toolbar.Height >= 30)
                {
                    _toolbar.Height = 30;
                }
                _toolbar.Width = _container.Width;
                _toolbar.SetValue(Canvas.LeftProperty, (double)0);
                _toolbar.SetValue(Canvas.TopProperty, _container.Height - _toolbar.Height);

                _toolbar.BtnMute.Height = _toolbar.Height * 0.9;
                _toolbar.BtnMute.Width = _toolbar.BtnMute.Height;
                _toolbar.BtnPlay.Height = _toolbar.Height * 0.9;
                _toolbar.BtnPlay.Width = _toolbar.BtnPlay.Height;
                _toolbar.BtnStop.Height = _toolbar.Height * 0.9;
                _toolbar.BtnStop.Width = _toolbar.BtnStop.Height;

                if (_media != null)
                {
                    _media.Height = _container.Height - _toolbar.Height;
                    _media.Width = _container.Width;
                    _media.SetValue(Canvas.LeftProperty, (double)0);
                    _media.SetValue(Canvas.TopProperty, (double)0);
                    _media.Stretch = Stretch.Fill;
                }
            }
        }

        #endregion

        #region Transform Data

        /// <summary>
        /// BorderStyle, ShapeStyle, BorderColor, BorderWidth, Description and VideoFileName must
        /// all be present, because reading Value on a missing attribute throws. RectangleOrderIndex
        /// defaults to 0 when absent. An absent AttachedVideoFilePath leaves the property as it
        /// was. double.Parse and int.Parse use the current culture.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _BorderStyle = el.Attribute("BorderStyle").Value.ToString();
            _ShapeStyle = el.Attribute("ShapeStyle").Value.ToString();
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value.ToString());
            if (el.Attribute("RectangleOrderIndex") != null)
                _RectangleOrderIndex = int.Parse(el.Attribute("RectangleOrderIndex").Value.ToString());
            else
                _RectangleOrderIndex = 0;
            _Description = el.Attribute("Description").Value.ToString();
            _VideoFileName = el.Attribute("VideoFileName").Value.ToString();
            if (el.Attribute("AttachedVideoFilePath") != null)
                AttachedVideoFilePath = el.Attribute("AttachedVideoFilePath").Value.ToString();
        }

        /// <summary>
        /// Builds controls with no source. The video arrives later through the Loaded handler,
        /// which calls LoadVideo. The media's failures go to the handler that removes the object
        /// without a message.
        /// </summary>
        public override void DrawObject()
        {
            _container = new Canvas();
            _media = new MediaElement();
            _media.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(_media_MediaFailed_loadfail);
            _toolbar = new MediaToolbar();
            _container.Children.Add(_media);
            _toolbar = new MediaToolbar();
            _container.Children.Add(_toolbar);
            this.Children.Add(_container);

            _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
            this.Loaded += this.VideoObject_Loaded;

            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }

        /// <summary>
        /// fromSource selects the branch: "uri", "iso", "stream" or "attached". Any other value
        /// loads nothing but still reaches ReAddinCanvas. Loading happens only while _media.Source
        /// is null, so a URI source already set is kept. When both names are empty, an already open
        /// stream is handed to the media again.
        /// </summary>
        public void LoadVideo(bool autoPlay, string fromSource)
        {

            // Unsubscribes first because ReAddinCanvas subscribes again, so repeated calls keep
            // one state handler.
            if (_media != null)
                _media.CurrentStateChanged -= MediaElement_StateChanged;
            else
            {
                _media = new MediaElement();
                _media.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>(_media_MediaFailed_loadfail);

            }
            if (!string.IsNullOrEmpty(_VideoFileName) || !string.IsNullOrEmpty(AttachedVideoFilePath))
            {
                string _filename = _VideoFileName;
                if (_media.Source == null)
                {
                    switch (fromSource)
                    {
                        case "uri":
                            string _rsUri = "/" + Config.BookResourcePath + _VideoFileName;
                            string uri = Config.GetResourceURI(_VideoFileName).ToString();
                            // Builds the URI from Config.GetResourceURI. A string that does not
                            // start with a slash is treated as absolute, and one that does is
                            // treated as relative.
                            _media.Source = new Uri(uri, uri.Substring(0, 1) != "/" ? UriKind.Absolute : UriKind.Relative);
                            // Plays and stops at once with sound muted, so the element ends up
                            // stopped and unmuted without any audio in between.
                            _media.IsMuted = true;
                            _media.Play();
                            _media.Stop();
                            _media.IsMuted = false;
                            break;

                        case "iso":
                            // Opens the stored copy only if it exists. If it is missing but an
                            // earlier stream is still open in _filestream, that older stream is
                            // used.
                            if (GlobalSetting.eBookIsolatedStorage.FileExists(_filename)) // 2012/5/18 加入globalsetting
                            {
                                _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_filename, FileMode.Open, FileAccess.Read);
                            }

                            if (_filestream != null)
                            {
                                _media.SetSource(_filestream);
                            }
                            break;

                        // Reuses an open stream if there is one; otherwise it opens the stored
                        // copy, when it exists, just like the iso branch.
                        case "stream":
                            if (_filestream == null)
                            {
                                if (GlobalSetting.eBookIsolatedStorage.FileExists(_filename)) // 2012/5/18 加入globalsetting
                                {
                                    _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_filename, FileMode.Open, FileAccess.Read);
                                }

                                if (_filestream != null)
                                {
                                    _media.SetSource(_filestream);
                                }
                            }
                            else
                                _media.SetSource(_filestream);
                            break;

                        case "attached":
                            _media.Source = IO.TryToGetAbsluteUri(AttachedVideoFilePath);
                            _media.IsMuted = true;
                            _media.Play();
                            _media.Stop();
                            _media.IsMuted = false;
                            break;

                        default:
                            break;
                    }
                    ReAddinCanvas(autoPlay);
                }
            }
            else
            {
                if (_filestream != null)
                {
                    _media.SetSource(_filestream);
                    ReAddinCanvas(autoPlay);
                }
            }
        }

        public void Stop()
        {
            _media.Stop();
        }

        /// <summary>
        /// Applies playback settings and creates any missing toolbar, container or play control.
        /// Only a container created here gets the media and toolbar added; an existing container is
        /// left as it is. The closing SyncSize needs both the container and the toolbar.
        /// </summary>
        private void ReAddinCanvas(bool autoPlay)
        {
            _media.CurrentStateChanged += new RoutedEventHandler(MediaElement_StateChanged);
            _media.Stretch = Stretch.Fill;
            _media.AutoPlay = autoPlay;
            _media.Volume = 1;

            if (_toolbar == null)
            {
                _toolbar = new MediaToolbar();
            }

            if (_container == null)
            {
                _container = new Canvas();
                _container.Children.Add(_media);
                _container.Children.Add(_toolbar);
            }
            if (_medoaPlayControl == null)
            {
                _medoaPlayControl = new ClassPlayMedia(_toolbar, _media);
            }

            SyncSize();

        }

        private void MediaElement_StateChanged(object sender, EventArgs e)
        {
          
          
        }


        /// <summary>
        /// Assumes _BorderStyle and _BorderColor are set, as Initial1 or LoadXML do, because
        /// ToString is called on them. Description and VideoFileName are written as they are.
        /// </summary>
        public XElement SaveObject()
        {
            XElement whiteboardObject = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(whiteboardObject);
            string stream = "";

            whiteboardObject.Add(new XAttribute("BorderStyle", _BorderStyle.ToString()));
            whiteboardObject.Add(new XAttribute("ShapeStyle", "Rectangle"));
            whiteboardObject.Add(new XAttribute("BorderColor", _BorderColor.ToString()));
            whiteboardObject.Add(new XAttribute("BorderWidth", _PixelSize.ToString()));
            whiteboardObject.Add(new XAttribute("RectangleOrderIndex", _RectangleOrderIndex));
            whiteboardObject.Add(new XAttribute("VideoFileName", _VideoFileName));
            whiteboardObject.Add(new XAttribute("Stream", stream));
            whiteboardObject.Add(new XAttribute("Description", _Description));
            whiteboardObject.Add(new XAttribute("AttachedVideoFilePath", AttachedVideoFilePath ?? ""));
            return whiteboardObject;
        }
        #endregion
        #region 取得物件焦點

        /// <summary>
        /// Raises GetPriorityEvent, when it has handlers, with this object as the sender.
        /// OnMouseLeave raises it with a null sender, so a handler can tell entering from leaving.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(this, System.EventArgs.Empty);
            }
        }
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (GetPriorityEvent != null)
            {
                GetPriorityEvent(null, System.EventArgs.Empty);
            }
        }
        #endregion
        #region 吋吋知尺寸範圍

        /// <summary>
        /// When shown, the media is dimmed to 0.8 only if at least one of the sizeable, moveable,
        /// eraseable or changeable flags is set; otherwise its opacity is left as it is. When
        /// hidden, it goes back to full opacity.
        /// </summary>
        public override void SetBackgroundColor(bool isShow)
        {
            if (isShow)
            {
                if ((_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable))
                {
                    _media.Opacity = 0.8;
                }
                else
                {
                    // do nothing;
                }
            }
            else
            {
                _media.Opacity = 1;
            }
        }
        /// <summary>
        /// Only updates OBJ_X and OBJ_Y; nothing in this method moves the container itself.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }
        /// <summary>
        /// Uses the container's opacity, so the media and toolbar fade together.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                _container.Opacity = 0.5;
            }
            else
            {
                _container.Opacity = 1;
            }
        }

        /// <summary>
        /// Handler for the page-change event. It tolerates a null _media, unlike Stop.
        /// </summary>
        private void StopWhenHide(object sender, EventArgs e)
        {
            if (_media != null) _media.Stop();
        }
        #endregion
    }
}
