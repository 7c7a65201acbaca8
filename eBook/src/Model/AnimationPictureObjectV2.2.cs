/*
 * Implements a whiteboard object that shows a possibly animated GIF in a GifImage child. It can be
 * built from an Image, a file chosen in a dialog, an open file stream or a saved XML element.
 * Picture bytes travel as base64 text: the file constructors fill ImgContentInBase64 and set
 * XFileName to "Base64String", SaveObject writes that text into the element, and LoadXML reads it
 * back before DrawObject decodes it. Other XFileName values are loaded from book resources or
 * isolated storage. SetSize, Resizing and ReScaling keep the OBJ_ fields, the child's size and the
 * boundary in step.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Xml.Linq;
using eBook.Utility;
using eBook.SpecialPage;

using System.Resources;
using System.IO.IsolatedStorage;
using System.Windows.Resources;
using GifImageLib;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    public class AnimationPictureObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {

        private string _borderStyle;
        public string BorderStyle 
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        private string _shapeStyle;
        public string ShapeStyle 
        {
            get { return _shapeStyle; }
            set { _shapeStyle = value; }
        }

        private string _borderColor;
        public string BorderColor 
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        private double _borderWidth;
        public double BorderWidth 
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        private int _rectangleOrderIndex;
        public int RectangleOrderIndex
        {
            get { return _rectangleOrderIndex; }
            set { _rectangleOrderIndex = value; }
        }

        /// <summary>
        /// 此為客戶端端用來存取被使用圖檔的暫存名稱
        /// 服務器端就直接改用 GetBase64StringPictureImageByFileName
        /// 直接用FileName來讀取影像source即可
        /// </summary>
        protected string _xFileName;
        /// <summary>
        /// The value "Base64String" tells DrawObject to decode ImgContentInBase64. Any other
        /// non-empty value is treated as a resource or isolated-storage file name, and an empty
        /// value loads no picture.
        /// </summary>
        public string XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }

        private string _xFileNameMapping;
        public string XFileNameMapping 
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }

        /// <summary>
        /// Filled by both file constructors and by LoadXML from the element's text, and written
        /// back as that text by SaveObject.
        /// </summary>
        private string imgContentInBase64;
        public string ImgContentInBase64
        {
            get { return imgContentInBase64; }
            set { imgContentInBase64 = value; }
        }

        /// <summary>
        /// Both click coordinates read and write the base class fields Clicked_X and Clicked_Y
        /// directly.
        /// </summary>
        public override double ClickedX
        {
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }

        /// <summary>
        /// The original size of the GIF image (first frame)
        /// </summary>
        public Size GifOriginalScaledSize = new Size(0, 0);

        /// <summary>
        /// WhiteboardObject裡面的子物件
        /// </summary>
        private GifImageLib.GifImage obj = new GifImageLib.GifImage();

        /// <summary>
        /// 舊資料格式的讀取
        /// </summary>
        private string _base64String = null;

        /// <summary>
        /// Holds the stream opened by the file-dialog constructor or by the isolated-storage branch
        /// of DrawObject.
        /// </summary>
        private FileStream _filestream;
        private System.Windows.Controls.OpenFileDialog openFileDialog1;

        /// <summary>
        /// Sets only the formatter type and a fresh identifier. The child is the empty GifImage
        /// from the field initializer, and no picture content is loaded.
        /// </summary>
        public AnimationPictureObjectV2()
        {
            _FormatterType = "AnimationPictureObject";
            // The identifier is hashed from the type name plus a new Guid, so each object gets its
            // own identifier.
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// 制作新的图片
        /// </summary>
        /// <param name="img">图片</param>
        public AnimationPictureObjectV2(Image img)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            // Default appearance: transparent back and fore colors stored as ARGB text, pixel size
            // 3, not selected, layer and order 1, and visible. The name carries the current local
            // time.
            _BackColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "PictureObject-" + System.DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            // Only the image source is shared with the given Image. ImgContentInBase64 and
            // XFileName are left unset.
            obj.BasedImage.Source = img.Source;
            this.Children.Add(obj);

            // Removing each handler before adding it keeps it registered only once. This
            // constructor is the only one that wires hover handlers.
            this.MouseEnter -= this.OnMouseEnter;
            this.MouseEnter += this.OnMouseEnter;
            this.MouseLeave -= this.OnMouseLeave;
            this.MouseLeave += this.OnMouseLeave;
        }

        /// <summary>
        /// 從XElement，繪製舊的圖片
        /// </summary>
        /// <param name="el">包含Image在XElement </param>
        public AnimationPictureObjectV2(XElement el)
        {
            // The override LoadXML is called here, so XFileName and the base64 text are read
            // before DrawObject runs.
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// The file dialog's stream stays open in _filestream, and a base64 copy is kept so
        /// SaveObject can write the content for this object.
        /// </summary>
        public AnimationPictureObjectV2(OpenFileDialog openFileDialog)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AnimationPictureObject-" + System.DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            openFileDialog1 = openFileDialog;

            System.IO.FileInfo file = openFileDialog1.File;
            // The chosen file is opened for reading through the dialog's File property, which is
            // the dialog's way to grant access to the file.
            _filestream = openFileDialog1.File.OpenRead();
            // The marker makes DrawObject take the base64 branch if this object is saved and later
            // reloaded.
            _xFileName = "Base64String";
            this.ImgContentInBase64 = eBook.Utility.Base64.GetBase64StringFromFileStream(_filestream);

            // A new GifImage replaces the field's instance and is decoded from a stream rebuilt
            // from the base64 text, not from _filestream.
            obj = new GifImageLib.GifImage();
            obj.SetSoruce(Base64.GetStreamFromBase64String(this.ImgContentInBase64));
            // Width and height are read from the decoded base image right after the source is set,
            // and kept as the original size.
            GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);
            this.Children.Add(obj);
        }



        /// <summary>
        /// Works like the file-dialog constructor but takes an already open stream, and gives the
        /// picture a starting size.
        /// </summary>
        public AnimationPictureObjectV2( FileStream filestream)
        {
            _FormatterType = "AnimationPictureObject";
            _Identifier = MD5Core.GetHashString("AnimationPictureObject" + System.Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AnimationPictureObject-" + System.DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            _xFileName = "Base64String";
            this.ImgContentInBase64 = eBook.Utility.Base64.GetBase64StringFromFileStream(filestream);

            Stream stream = Base64.GetStreamFromBase64String(this.ImgContentInBase64);
            obj = new GifImageLib.GifImage();
            obj.SetSoruce(stream);

            GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);
            this.Children.Add(obj);
            // Places the picture at (0,0) with a 160 by 120 size, so it is visible before the user
            // resizes it.
            obj.SetSize(0, 0, 160, 120);
        }



        public override void Initial()
        {
            // Base initialization runs first, then the GIF decoder is registered.
            base.Initial();
            Initial1();
        }
        private void Initial1()
        {
            // Registers the ImageTools GIF decoder, which GIF decoding requires; Initial must run
            // before any picture is decoded.
            ImageTools.IO.Decoders.AddDecoder<ImageTools.IO.Gif.GifDecoder>();
        }

        /// <summary>
        /// 根据新的大小，属性，重新定义物件
        /// </summary>
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {
            // The ratios express the boundary relative to the canvas size last recorded. Example:
            // a boundary of X 100, Y 50, W 200, H 100 on an 800 by 600 canvas, rescaled to w 400
            // and h 300. That gives width 200/800*400 = 100, height 100/600*300 = 50, X
            // 100/800*400 = 50 and Y 50/600*300 = 25.
            double w_r = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double h_r = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            double x_r = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double y_r = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double new_W1 = w * w_r;        // 实际对象最大宽度
            double new_H1 = h * h_r;        // 实际对象最大长度

            double new_X1 = w * x_r;        // 实际对象X所在位置
            double new_Y1 = h * y_r;        // 实际对象Y所在位置

            // The container takes the new size and canvas position, while the child sits at (0,0)
            // inside it with the same size.
            this.Width = new_W1;
            this.Height = new_H1;

            this.SetValue(Canvas.LeftProperty, new_X1);
            this.SetValue(Canvas.TopProperty, new_Y1);

            obj.Width = new_W1;
            obj.Height = new_H1;
            obj.SetValue(Canvas.LeftProperty, 0.0);
            obj.SetValue(Canvas.TopProperty, 0.0);
            obj.SetSize(new_X1, new_Y1, new_W1, new_H1);
            // The boundary and the canvas size are both updated, so the next call computes its
            // ratios from this new state instead of compounding the old ones.
            _BoundaryPoint.X = new_X1;
            _BoundaryPoint.Y = new_Y1;
            _BoundaryPoint.Width = new_W1;
            _BoundaryPoint.Height = new_H1;

            //重新記錄畫布長寬
            _InitialTargetSize.Width = w;
            _InitialTargetSize.Height = h;
        }


        public override void SetSize(Point p1, Point p2)
        {
            // A negative extent means the drag went left or up. Example: p1 (50,40) and p2 (20,90)
            // give width -30, so left is 20 and width 30; height 50 is positive, so top is 40 and
            // height 50.
            double width = p2.X - p1.X;

            double height = p2.Y - p1.Y;


            if (width < 0)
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

            if (height < 0)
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
            // Listeners learn that the object changed and may need saving.
            if (DirtyEvent != null)
                DirtyEvent(this, new EventArgs());
        }

        /// <summary>
        /// Each corner or edge changes only the sides it touches. Top and left edges subtract the
        /// pointer change from the starting size, and bottom and right edges add it. Example for
        /// RightDown: origin 100 by 80 with p1 (200,200) and p2 (230,190) gives change 30 and -10,
        /// so the new size is 130 by 70.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double change_w = p2.X - p1.X;
            double change_h = p2.Y - p1.Y;
            // Any size of 10 or less is rejected, so the picture cannot collapse or flip.
            double warningW = 10;

            switch (corner)
            {
                case PositionCorner.Top:
                    double new_length = originH - change_h;
                    if (new_length <= warningW)
                    {
                        // On rejection the OBJ_ size is resynced from the child's current size,
                        // and nothing else changes for that event. Example: origin height 80 with
                        // change 75 gives 5, which is rejected.
                        OBJ_H = obj.Height; //強制sycn,防跳動
                        break;
                    }
                    OBJ_H = new_length;
                    obj.Height = OBJ_H;

                    // Dragging the top edge moves the top to the pointer, while the bottom stays
                    // fixed.
                    OBJ_Y = p2.Y;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);

                    break;
                case PositionCorner.LeftTop:
                    double new_length1 = originW - change_w;
                    double new_length2 = originH - change_h;
                    if (new_length1 <= warningW || new_length2 <= warningW)
                    {
                        OBJ_W = obj.Width;   //強制sycn,防跳動
                        OBJ_H = obj.Height;
                        break;
                    }

                    OBJ_W = new_length1;
                    OBJ_H = new_length2;
                    obj.Width = OBJ_W;
                    obj.Height = OBJ_H;

                    // Dragging the upper-left corner moves both X and Y to the pointer, so the
                    // lower-right corner stays anchored.
                    OBJ_X = p2.X;
                    OBJ_Y = p2.Y;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                    break;
                case PositionCorner.Left:
                    double new_length3 = originW - change_w;
                    if (new_length3 <= warningW)
                    {
                        OBJ_W = obj.Width;   //強制sycn,防跳動
                        break;
                    }
                    OBJ_W = new_length3;
                    obj.Width = OBJ_W;
                    OBJ_X = p2.X;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                    break;
                case PositionCorner.LeftDown:
                    double new_length4 = originW - change_w;
                    double new_length5 = originH + change_h;
                    if (new_length4 <= warningW || new_length5 <= warningW)
                    {
                        OBJ_W = obj.Width;   //強制sycn,防跳動
                        OBJ_H = obj.Height; 
                        break;
                    }
                    OBJ_W = new_length4;
                    OBJ_H = new_length5;
                    obj.Width = OBJ_W;
                    obj.Height = OBJ_H;

                    // Dragging the lower-left corner moves only X; Y stays, and the height grows
                    // downward with the pointer.
                    OBJ_X = p2.X;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                    break;
                case PositionCorner.RightTop:
                    double new_length6 = originW + change_w;
                    double new_length7 = originH - change_h;
                    if (new_length6 <= warningW || new_length7 <= warningW)
                    {
                        OBJ_W = obj.Width;   //強制sycn,防跳動
                        OBJ_H = obj.Height;
                        break;
                    }
                    OBJ_W = new_length6;
                    OBJ_H = new_length7;
                    obj.Width = OBJ_W;
                    obj.Height = OBJ_H;

                    // Dragging the upper-right corner moves only Y; X stays, and the width grows
                    // rightward.
                    OBJ_Y = p2.Y;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                    break;
                case PositionCorner.Right:
                    double new_length8 = originW + change_w;
                    if (new_length8 <= warningW)
                    {
                        OBJ_W = obj.Width;   //強制sycn,防跳動
                        break;
                    }
                    // Right, RightDown and Bottom keep X and Y unchanged, so the upper-left corner
                    // stays anchored.
                    OBJ_W = new_length8;
                    obj.Width = OBJ_W;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);

                    break;
                case PositionCorner.RightDown:
                    double new_length9 = originW + change_w;
                    double new_length10 = originH + change_h;
                    if (new_length9 <= warningW || new_length10 <= warningW)
                    {
                        OBJ_W = obj.Width;   //強制sycn,防跳動
                        OBJ_H = obj.Height;
                        break;
                    }
                    OBJ_W = new_length9;
                    OBJ_H = new_length10;
                    obj.Width = OBJ_W;
                    obj.Height = OBJ_H;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);

                    break;
                case PositionCorner.Bottom:
                    double new_length11 = originH + change_h;
                    if (new_length11 <= warningW)
                    {
                         OBJ_H = obj.Height;   //強制sycn,防跳動
                        break;
                    }
                    OBJ_H = new_length11;
                    obj.Height = OBJ_H;
                    obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
                    break;
                default: break;

            }
            // DirtyEvent is raised even when the new size was rejected or the corner was not
            // handled.
            if (DirtyEvent != null)
                DirtyEvent(this, new EventArgs());

        }
       
        /// <summary>
        /// 从XML节点读取图片内容
        /// </summary>
        /// <param name="el"></param>
        public override void LoadXML(XElement el)
        {
            //Read out all information
            baseLoadXML(el);
            // The XFileName attribute is required: if it is missing, Attribute returns null and
            // reading Value throws.
            _xFileName = el.Attribute("XFileName").Value;
            // The optional Image attribute holds the older picture format and is kept apart from
            // the new base64 content.
            if (el.Attribute("Image") != null)
                _base64String = el.Attribute("Image").Value;


            // The element's concatenated text is the base64 content written by SaveObject, which
            // makes the two methods round-trip.
            ImgContentInBase64 = el.Value;
        }
        
        /// <summary>
        /// 根据所有参数，来绘制图片
        /// </summary>
        public override void DrawObject()
        {
            //set bitmap(20090628 change version IO)
            obj = new GifImage();
            // A new child is built on each call. The marker value decodes the inline base64 text,
            // any other non-empty name is loaded as a file, and an empty name leaves the child
            // without a source.
            if (_xFileName == "Base64String")
            { 
                Stream stream = Base64.GetStreamFromBase64String(this.ImgContentInBase64);
                obj.SetSoruce(stream);
            }
            else if (_xFileName != "")
            {

                // The book's packaged resources are tried first; GetResourceStream returns null
                // when no resource matches that path.
                string path = Config.BookResourcePath + _xFileName;
                StreamResourceInfo sr = Application.GetResourceStream(
                                                new Uri(path, UriKind.Relative));
                if (sr != null)
                {
                    obj.SetSoruce(sr.Stream);
                }
                else
                {
                    // When no packaged resource matches, the same name is opened read-only from
                    // the book's isolated storage, and the stream is kept in _filestream.
                    _filestream = GlobalSetting.eBookIsolatedStorage.OpenFile(
                                                _xFileName,
                                                FileMode.Open,
                                                FileAccess.Read);
                    obj.SetSoruce(_filestream);
                }

            }
            // the original size
            GifOriginalScaledSize = new Size(obj.BasedImage.Width, obj.BasedImage.Height);
            
            // The new child is added to the container's Children collection.
            this.Children.Add(obj);

            // Places the child using the OBJ_ position and size fields.
            obj.SetSize(OBJ_X, OBJ_Y, OBJ_W, OBJ_H);
        }










        /// <summary>
        /// 鼠标进入图片区域
        /// </summary>
        void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Highlighting and the priority request happen only when some handler is subscribed to
            // GetPriorityEvent.
            if (GetPriorityEvent != null)
            {
                SetBackgroundColor(true);
                GetPriorityEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// 鼠标离开图片区域
        /// </summary>
        void OnMouseLeave(object sender, MouseEventArgs e)
        {
            SetBackgroundColor(false);
        }

        public override void SetBackgroundColor(bool isShow)
        {
            // Hover dims the picture to 0.8 only if at least one interaction flag is set; leaving
            // always restores full opacity.
            if (isShow)
            {
                //陪测手册只有互动的物件能缩放
                if (_IsSizeable || _IsMoveable || _IsEraseable || _IsChangeable)
                    obj.Opacity = 0.8;
            }
            else
                obj.Opacity = 1.0;
        }

        /// <summary>
        /// Saving all informatinon with XML
        /// </summary>
        public XElement SaveObject()
        {
            XElement mainStructure = new XElement("WhiteboardObject");

            SaveObjectBaseInfo(mainStructure);
            // The shape style is always written as "Rectangle", whatever the ShapeStyle property
            // holds.
            mainStructure.Add(new XAttribute("ShapeStyle", "Rectangle"));
            mainStructure.Add(new XAttribute("XFileName", _xFileName));
            // The base64 content is stored as the element's text rather than as an attribute, and
            // LoadXML reads it back through el.Value.
            mainStructure.Add(new XText(this.ImgContentInBase64));

            return mainStructure;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
            // Selection dims the child to 0.5. Hover and selection set the same Opacity, so
            // whichever call runs last decides the look.
            if (isSelected) this.obj.Opacity = 0.5;
            else this.obj.Opacity = 1.0;
        }
    }
}
