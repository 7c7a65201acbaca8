/*
 * Shows an animated GIF on the whiteboard through a GifImageLib.GifImage child, and saves and
 * restores it as XML. The picture can come from a supplied Image or from a chosen file or stream,
 * which is kept as base64 text. When the object is rebuilt by LoadXML followed by DrawObject, the
 * picture comes from that base64 text, a packaged application resource or isolated storage.
 * SetSize and Resizing turn pointer drags into the OBJ_X, OBJ_Y, OBJ_W and OBJ_H fields and the
 * child's size, and both raise DirtyEvent. ReScaling keeps the stored boundary proportional to a
 * new target size. Hover and selection are shown by lowering the child's opacity.
 */
#region using

using System;
using System.IO;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Resources;
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Gif;

using eBook.Utility;

#endregion

namespace eBook.Model
{
    /// <summary>
    /// 动画物件
    /// </summary>
    public class AnimationPictureObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        string _borderStyle;
        string _shapeStyle;
        string _borderColor;
        double _borderWidth;
        int _rectangleOrderIndex;
        /// <summary>
        /// Either the marker "Base64String", meaning the picture lives in ImgContentInBase64, or a
        /// file name that DrawObject looks up first as a packaged resource under
        /// Config.BookResourcePath and then in isolated storage.
        /// </summary>
        protected string _xFileName;
        string _xFileNameMapping;
        /// <summary>
        /// Stream the picture was read from, set by the OpenFileDialog constructor and by
        /// DrawObject's isolated-storage branch.
        /// </summary>
        FileStream _filestream;
        OpenFileDialog openFileDialog1;
        /// <summary>
        /// Base64 text of the picture file's bytes; SaveObject writes it as the element's text
        /// content and LoadXML reads it back from the element value.
        /// </summary>
        string imgContentInBase64;
        /// <summary>
        /// Size reported by the GIF child's BasedImage right after its source is set; the default
        /// and Image constructors leave it at (0, 0) unless DrawObject runs later.
        /// </summary>
        public System.Windows.Size GifOriginalScaledSize = new System.Windows.Size(0, 0);
        /// <summary>
        /// The file-based constructors and DrawObject replace this instance. The Image constructor
        /// adds it as it is, showing the given image's picture.
        /// </summary>
        GifImageLib.GifImage obj = new GifImageLib.GifImage();
        private string _base64String = null;

        #region 属性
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
            set { _rectangleOrderIndex = value; }
        }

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

        public string ImgContentInBase64
        {
            get { return imgContentInBase64; }
            set { imgContentInBase64 = value; }
        }

        /// <summary>
        /// ClickedX and ClickedY pass straight through to the base class's Clicked_X and Clicked_Y.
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

        #endregion

        /// <summary>
        /// 预设建构式
        /// </summary>
        public AnimationPictureObjectV2()
        {
            // Only the type name and identifier are set here; no picture child is added to
            // Children.
            _FormatterType = "AnimationPictureObject";
            // A new Guid gives each object its own identifier.
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// 初始化建构式
        /// </summary>
        /// <param name="img"></param>
        public AnimationPictureObjectV2(Image img)
        {
            this._FormatterType = "AnimationPictureObject";
            this._Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());

            // Both colours are transparent, stored as ARGB strings, and the object starts
            // unselected and visible on layer 1 with order 1.
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
           _PixelSize = 3;
            // The name embeds DateTime.Now as text; objects are told apart by _Identifier, not by
            // the name.
            _Name = "PictureObject-" + DateTime.Now;
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            // Only the picture source is copied into the existing child, so GifOriginalScaledSize
            // stays (0, 0) and no base64 content is set; SaveObject then writes an empty XFileName
            // and empty text.
            obj.BasedImage.Source = img.Source;
            base.Children.Add(obj);
            // Removing each handler before adding it keeps at most one subscription; in this class
            // the hover handlers are attached only in this constructor.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
        }
        /// <summary>
        /// State is restored from XML first and the picture child is built from it afterwards, so
        /// LoadXML has to run before DrawObject.
        /// </summary>
        public AnimationPictureObjectV2(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }
        public AnimationPictureObjectV2(OpenFileDialog openFileDialog)
        {
            this._FormatterType = "AnimationPictureObject";
            this._Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AnimationPictureObject-" + DateTime.Now;
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // The opened file is kept as base64 under the "Base64String" marker, as the FileStream
            // constructor does, so SaveObject writes the picture.
            openFileDialog1 = openFileDialog;
            FileInfo defInfo = openFileDialog1.File;
            _filestream = openFileDialog1.File.OpenRead();
            _xFileName = "Base64String";
            this.ImgContentInBase64 = Base64.GetBase64StringFromFileStream(_filestream);

            // The new child is fed a stream decoded from the base64 text, so the picture shown
            // comes from the same bytes SaveObject will write.
            obj = new GifImageLib.GifImage();
            obj.SetSoruce(Base64.GetStreamFromBase64String(ImgContentInBase64));

            GifOriginalScaledSize = new System.Windows.Size(obj.BasedImage.Width, obj.BasedImage.Height);//存储图片原始大小

            base.Children.Add(obj);
        }
        public AnimationPictureObjectV2(FileStream filestream)
        {
            this._FormatterType = "AnimationPictureObject";
            this._Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AnimationPictureObject-" + DateTime.Now;
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // Same base64 round trip as the OpenFileDialog constructor, but the caller's stream is
            // read directly and not kept in _filestream.
            _xFileName= "Base64String";
            this.ImgContentInBase64 = Base64.GetBase64StringFromFileStream(filestream);

            var stream = Base64.GetStreamFromBase64String(ImgContentInBase64);
            obj = new GifImageLib.GifImage();
            obj.SetSoruce(stream);

            GifOriginalScaledSize = new System.Windows.Size(obj.BasedImage.Width, obj.BasedImage.Height);//存储图片原始大小

            base.Children.Add(obj);
            // Unlike the OpenFileDialog constructor, this one gives the child a starting size of
            // 160 by 120 at (0, 0).
            obj.SetSize(0, 0, 160, 120);
        }

        public override void Initial()
        {
            // Base initialisation runs first, then the GIF decoder is registered with ImageTools'
            // Decoders.
            base.Initial();

            Initial1();
        }

        private void Initial1()
        {
            Decoders.AddDecoder<GifDecoder>();
        }

        /// <summary>
        /// Keeps the object's position and size as the same fractions of the target area when that
        /// area changes to w by h.
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {

            //两种比例 1物件本身的比例 2缩放的比例
            double w_ObjectRatio = (double)this._BoundaryPoint.Width / (double)_InitialTargetSize.Width;
            double h_ObjectRatio = (double)this._BoundaryPoint.Height / (double)_InitialTargetSize.Height;
            // Position ratios also divide by the target's width and height, so X and Y are kept as
            // fractions of the target area. A zero initial target size gives Infinity or NaN here
            // rather than an exception.
            double x_ObjectRatio = (double)this._BoundaryPoint.X / (double)_InitialTargetSize.Width;
            double y_ObjectRatio = (double)this._BoundaryPoint.Y / (double)_InitialTargetSize.Height;
            // Example: boundary X 100 and width 200 in an initial target width of 1000 give ratios
            // 0.1 and 0.2; with w = 500 the object moves to x 50 and becomes 100 wide.
            double widthB = w * w_ObjectRatio;
            double heightB = h * h_ObjectRatio;
            double xB = w * x_ObjectRatio;
            double yB = h * y_ObjectRatio;

            this.Width = widthB;
            this.Height = heightB;

            base.SetValue(Canvas.LeftProperty, xB);
            base.SetValue(Canvas.TopProperty, yB);
            obj.Width = widthB;
            obj.Height = heightB;

            // The child sits at (0, 0) inside this object, while the object itself is moved to
            // (xB, yB) on its parent canvas.
            obj.SetValue(Canvas.LeftProperty, 0.0);
            obj.SetValue(Canvas.TopProperty, 0.0);
            obj.SetSize(xB, yB, widthB, heightB);

            // Storing the new boundary together with the new target size keeps the ratios
            // unchanged, so a repeated call with the same w and h leaves the object where it is.
            this._BoundaryPoint.X = xB;
            this._BoundaryPoint.Y = yB;
            this._BoundaryPoint.Width = widthB;
            this._BoundaryPoint.Height = heightB;

            this._InitialTargetSize.Width = w;
            this._InitialTargetSize.Height = h;

        }

        /// <summary>
        /// Turns a drag from p1 to p2 into a rectangle whose left and top are the smaller
        /// coordinates, whatever direction the drag went, and stores it in OBJ_X, OBJ_Y, OBJ_W and
        /// OBJ_H.
        /// </summary>
        public override void SetSize(Point p1, Point p2)      //抉择物件大小
        {   
            double x = p2.X - p1.X;
            double y = p2.Y - p1.Y;

            // Example: with p1 (100, 50) and p2 (40, 80), x is -60, so left becomes 40 and width
            // 60; y is 30, so top stays 50 and height is 30.
            if (x < 0)
            {
                obj.SetValue(Canvas.LeftProperty, p2.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p2.X;
                OBJ_W = obj.Width;

            }
            else
            {
                obj.SetValue(Canvas.LeftProperty, p1.X);
                obj.Width = Math.Abs(p2.X - p1.X);
                OBJ_X = p1.X;
                OBJ_W = obj.Width;
            }
            if (y < 0)
            {
                obj.SetValue(Canvas.TopProperty, p2.Y);
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p2.Y;
                OBJ_H = obj.Height;
            }
            else
            {
                obj.SetValue(Canvas.TopProperty, p1.Y);
                obj.Height = Math.Abs(p2.Y - p1.Y);
                OBJ_Y = p1.Y;
                OBJ_H = obj.Height;

            }


            // Listeners are told only after both axes are set; this method moves the child through
            // Canvas properties and does not call obj.SetSize.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resizes from the handle at corner while the pointer moves from p1 to p2, starting from
        /// originW by originH. Top and left handles subtract the offset and move that edge to the
        /// pointer; right and bottom handles add it and keep the position.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)//改变物件大小
        {
            double x = p2.X - p1.X;   //物件X轴 Offset
            double y = p2.Y - p1.Y;   //物件Y轴 Offset
            // A result at or below 10 on any axis a handle changes rejects the step: the OBJ_ size
            // falls back to the child's current size and nothing moves.
            double minimumWidth = 10;  //物件最小不可缩小到的宽
            double minimumHeight = 10; //物件最小不可缩小到的高

            #region

            double w=0;
            double h=0;
            // Corner values not listed here change nothing, though DirtyEvent below is still
            // raised.
            switch (corner)
            {
                case PositionCorner.Top:
                    {
                        // Dragging the top edge down gives a positive y, so the height shrinks by
                        // that amount.
                        h = originH - y;
                        if (h <= minimumHeight)
                        {
                            OBJ_H = obj.Height;
                        }
                        else
                        {
                            OBJ_H = h;
                            obj.Height = OBJ_H;
                            // The new top is the pointer's current Y itself.
                            OBJ_Y = p2.Y;
                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }

                        break;
                    }
                case PositionCorner.LeftTop:
                    {
                        w = originW - x;
                        h = originH - y;

                        if (w <= minimumWidth || h <= minimumHeight)
                        {
                            OBJ_W = obj.Width;
                            OBJ_H = obj.Height;
                        }
                        else
                        {
                            OBJ_W = w;
                            OBJ_H = h;
                            obj.Width = OBJ_W;
                            obj.Height = OBJ_H;
                            OBJ_X = p2.X;
                            OBJ_Y = p2.Y;
                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }

                        break;
                    }
                case PositionCorner.Left:
                    {
                        w = originW - x;
                        if (w <= minimumWidth)
                        {
                            OBJ_W = obj.Width;
                        }
                        else
                        {
                            OBJ_W = w;
                            obj.Width = OBJ_W;
                            OBJ_X = p2.X;
                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }

                        break;
                    }
                case PositionCorner.LeftDown:
                    {
                        w = originW - x;
                        h = originH + y;
                        if (w <= minimumWidth || h <= minimumHeight)
                        {
                            OBJ_W = obj.Width;
                            OBJ_H = obj.Height;
                        }
                        else
                        {
                            OBJ_W = w;
                            OBJ_H = h;
                            obj.Width = OBJ_W;
                            obj.Height = OBJ_H;
                            OBJ_X = p2.X;

                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }

                        break;
                    }
                case PositionCorner.RightTop:
                    {
                        w = originW + x;
                        h = originH - y;
                        if (w <= minimumWidth || h <= minimumHeight)
                        {
                            OBJ_W = obj.Width;
                            OBJ_H = obj.Height;
                        }
                        else
                        {
                            OBJ_W = w;
                            OBJ_H = h;
                            obj.Width = OBJ_W;
                            obj.Height = OBJ_H;
                            OBJ_Y = p2.Y;

                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }

                        break;
                    }
                case PositionCorner.Right:
                    {
                        w = originW + x;
                        if (w <= minimumWidth)
                        {
                            OBJ_W = obj.Width;
                        }
                        else
                        {
                            OBJ_W = w;
                            obj.Width = OBJ_W;
                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }


                        break;
                    }
                case PositionCorner.RightDown:
                    {
                        // Example: originW 100, originH 80 and offset (-50, 30) give w 50 and h
                        // 110, both above 10, so the child becomes 50 by 110 at the same OBJ_X and
                        // OBJ_Y; an x offset of -95 would give w 5 and leave the size as it was.
                        w = originW + x;
                        h = originH + y;
                        if (w <= minimumWidth || h <= minimumHeight)
                        {
                            OBJ_W = obj.Width;
                            OBJ_H = obj.Height;
                        }
                        else
                        {
                            OBJ_W = w;
                            OBJ_H = h;
                            obj.Width = OBJ_W;
                            obj.Height = OBJ_H;
                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }
                        break;
                    }
                case PositionCorner.Bottom:
                    {
                        h = originH + y;
                        if (h <= minimumHeight)
                        {
                            OBJ_H = obj.Height;
                        }
                        else
                        {
                            OBJ_H = h;
                            obj.Height = OBJ_H;

                            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                        }
                        break;
                    }
            }
            
            #endregion


            // Raised for accepted and rejected steps alike.
            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// baseLoadXML reads the shared fields first. A missing XFileName attribute throws
        /// NullReferenceException, because .Value is read without a check; the Image attribute is
        /// optional.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            _xFileName = el.Attribute("XFileName").Value;
            if (el.Attribute("Image") != null)
            {
                _base64String = el.Attribute("Image").Value;
            }
            
            // The element's whole text value, as written by SaveObject, becomes the base64
            // content.
            ImgContentInBase64 = el.Value;
        }


        /// <summary>
        /// 绘制物件
        /// </summary>
        public override void DrawObject()
        {

            // A fresh GifImage is created each time, so the field refers to the child added at the
            // end of this method.
            obj = new GifImageLib.GifImage();
            if (_xFileName == "Base64String")
            {
                Stream stream = Base64.GetStreamFromBase64String(ImgContentInBase64);
                obj.SetSoruce(stream);
            }
            else
            {
                // An empty file name leaves the child without a source, but it is still added and
                // sized below.
                if (_xFileName != "")
                {
                    string path = Config.BookResourcePath + _xFileName;
                    Uri uri = new Uri(path, UriKind.Relative);
                    // Looks for a packaged resource at the relative path; when GetResourceStream
                    // returns null, the same name is opened read-only from the book's isolated
                    // storage instead.
                    StreamResourceInfo sri = Application.GetResourceStream(uri);
                    if (sri != null)
                    {
                        obj.SetSoruce(sri.Stream);
                    }
                    else
                    {
                        _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(_xFileName, FileMode.Open, FileAccess.Read);
                        obj.SetSoruce(_filestream);
                    }
                }
            }

            GifOriginalScaledSize = new System.Windows.Size(obj.BasedImage.Width, obj.BasedImage.Height);//存储图片原始大小

            base.Children.Add(obj);
            // Sizes the child from whatever values OBJ_X, OBJ_Y, OBJ_W and OBJ_H hold at this
            // point.
            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Highlighting and the priority request both happen only when GetPriorityEvent has a
            // subscriber; leaving always restores full opacity.
            if (GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                GetPriorityEvent(this, EventArgs.Empty);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            SetBackgroundColor(false);
        }

        /// <summary>
        /// 当前动画物件高亮显示设置
        /// </summary>
        /// <param name="isShow"></param>
        public override void SetBackgroundColor(bool isShow)
        {
            // Hover dims the picture to 0.8 only when the object can be sized, moved, erased or
            // changed; otherwise opacity is left as it is. Clearing always sets 1, which also
            // undoes SwitchSelectedStyle's 0.5.
            if (isShow)
            {
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                {
                    obj.Opacity = 0.8;
                }
            }
            else
            {
                obj.Opacity = 1;
            }
        }

        /// <summary>
        /// Builds the XML that LoadXML reads back: the base fields, a fixed ShapeStyle of
        /// "Rectangle", the XFileName marker or file name, and the base64 picture as text content.
        /// Null values are written as empty strings.
        /// </summary>
        public XElement SaveObject()
        {

            XElement WhiteboardObjectElement = new XElement("WhiteboardObject");

            SaveObjectBaseInfo(WhiteboardObjectElement);


            WhiteboardObjectElement.Add(new XAttribute("ShapeStyle", "Rectangle"));
            WhiteboardObjectElement.Add(new XAttribute("XFileName", _xFileName ?? ""));

            WhiteboardObjectElement.Add(new XText(ImgContentInBase64 ?? ""));
            return WhiteboardObjectElement;
        }


        /// <summary>
        /// Selection dims the picture to 0.5. Deselection and mouse leave both reset it to 1, so
        /// whichever runs last decides the opacity.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                obj.Opacity = 0.5;
            }
            else
            {
                obj.Opacity = 1;
            }
        }

    }
}
