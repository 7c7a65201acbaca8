/*
 * Shows an attached file on a whiteboard page as a small widget that can be moved and resized. The
 * widget has a 20-pixel open button at the top left, a 35-pixel file-type icon below and to the
 * right of it, and the file name on a text line underneath, all held in one inner canvas. The
 * constructor and Clone fill the file and style fields and then call Initial, which picks the icon
 * from FileType and lays out the three children. ReScaling and Resizing keep _BoundaryPoint, the
 * inner canvas and the children's sizes in step, and both rescale the children from the originSize
 * snapshot rather than from their current values. LoadXML and SaveObject round-trip the file
 * fields through XML attributes, and LoadXML sets isloading so the next ReScaling fits the default
 * layout into the loaded bounds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Windows.Browser;
using eBook.Utility;
using Dizzy.DoubleClick;

namespace eBook.Model
{
    public class AttachmentObject : WhiteboardObjectBase, ISaveable, ICloneable, IDeleteable
    {
        /// <summary>
        /// Shows the file-type icon; Initial replaces the source the constructor gives it with the
        /// bitmap at ImagePath.
        /// </summary>
        private Image BackGroundImage = new Image();
        /// <summary>
        /// Holds the button, the icon and the name text, in that order; ReScaling and Resizing size
        /// this canvas and its children.
        /// </summary>
        private Canvas _Container;
        private Button _Btn1;

        /// <summary>
        /// Holds one snapshot rectangle per child of _Container, filled in Children order (button,
        /// icon, name text); the loops that fill it index by position, so the three slots line up
        /// with the three children Initial adds.
        /// </summary>
        private Rect[] originSize = new Rect[3];
        public string FileName;
        public string FilePath;
        public string FileType;
        public TextBlock _fileName;
        private string _ObjectType;

        /// <summary>
        /// Set by SaveOriginSize from its arguments.
        /// </summary>
        private double originX;
        private double originY;

        /// <summary>
        /// Each OBJ_ setter writes both the stored _BoundaryPoint and the matching Canvas position
        /// or element size, so the saved bounds and what is drawn stay equal.
        /// </summary>
        public override double OBJ_X
        {
            get { return this._BoundaryPoint.X; }
            set
            {
                this._BoundaryPoint.X = value;
                this.SetValue(Canvas.LeftProperty, value);
            }
        }
        public override double OBJ_Y
        {
            get { return this._BoundaryPoint.Y; }
            set
            {
                this._BoundaryPoint.Y = value;
                this.SetValue(Canvas.TopProperty, value);
            }
        }
        public override double OBJ_W
        {
            get { return this._BoundaryPoint.Width; }
            set
            {
                this._BoundaryPoint.Width = value;
                this.Width = value;
            }
        }
        public override double OBJ_H
        {
            get { return this._BoundaryPoint.Height; }
            set
            {
                this._BoundaryPoint.Height = value;
                this.Height = value;
            }
        }

        /// <summary>
        /// The fields must be set before Initial runs at the end, because Initial reads FileType
        /// for the icon and FilePath for the tooltip.
        /// </summary>
        public AttachmentObject(string Type, ImageSource backGroundSource, string fileName, string filePath, string fileType, bool defaultFuleName)
        {
            this._ObjectType = Type;
            this.BackGroundImage.Source = backGroundSource;
            this.FileName = fileName;
            this.FilePath = filePath;
            this.FileType = fileType;

            this._FormatterType = "AttachmentObject";
            // The identifier comes from a new Guid and the name from the current time, so two
            // objects created within the same clock tick get the same name only.
            this._Identifier = MD5Core.GetHashString("AttachmentObject" + System.Guid.NewGuid().ToString());
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._PixelSize = 3;
            this._Name = "AttachmentObject-" + System.DateTime.Now.ToString();
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            // Starts the object at (50, 50); the setters place it on the parent canvas as well as
            // storing the bounds.
            this.OBJ_X = 50;
            this.OBJ_Y = 50;
            // With isloading false, the first ReScaling takes the proportional branch rather than
            // the load-fitting branch.
            this.isloading = false;
            this.isDefaultFileName = defaultFuleName;

            this.Initial();
        }
        /// <summary>
        /// Builds no visual children; Clone sets the fields and then calls Initial itself.
        /// </summary>
        public AttachmentObject()
        {

        }

        /// <summary>
        /// Maps the extension in FileType, compared in lower case, to an icon resource, so ".DOCX"
        /// and ".docx" both get the Word icon; any other non-empty extension gets the generic
        /// button image. A null or empty FileType leaves ImagePath untouched, so an icon path read
        /// by LoadXML is kept.
        /// </summary>
        public void GetImagePath()
        {
            if (!(string.IsNullOrEmpty(FileType)))
            {
                switch (FileType.ToLower())
                {
                    case ".ppt":
                        ImagePath = "/eBook;component/Images/LaST_Cobalt_Powerpoint.png";
                        break;
                    case ".pptx":
                        ImagePath = "/eBook;component/Images/LaST_Cobalt_Powerpoint.png";
                        break;
                    case ".doc":
                        ImagePath = "/eBook;component/Images/LaST_Cobalt_Word.png";
                        break;
                    case ".docx":
                        ImagePath = "/eBook;component/Images/LaST_Cobalt_Word.png";
                        break;
                    case ".xls":
                        ImagePath = "/eBook;component/Images/LaST_Cobalt_Excel.png";
                        break;
                    case ".xlsx":
                        ImagePath = "/eBook;component/Images/LaST_Cobalt_Excel.png";
                        break;
                    case ".wmv":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".mpeg":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".avi":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".rmvb":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".rm":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".mp4":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".flv":
                        ImagePath = "/eBook;component/Images/ImageBackgroundImage.png";
                        break;
                    case ".swf":
                        ImagePath = "/eBook;component/Images/macromedia_luiscds%20flash_metalic128x128.png";
                        break;
                    case ".mp3":
                        ImagePath = "/eBook;component/Images/WMP_5.png";
                        break;
                    case ".wav":
                        ImagePath = "/eBook;component/Images/WMP_5.png";
                        break;
                    case ".wma":
                        ImagePath = "/eBook;component/Images/WMP_5.png";
                        break;
                    case ".htm":
                        ImagePath = "/eBook;component/Images/IE%20INDIGO.png";
                        break;
                    case ".html":
                        ImagePath = "/eBook;component/Images/IE%20INDIGO.png";
                        break;
                    case ".pdf":
                        ImagePath = "/eBook;component/Images/acroread.png";
                        break;
                    default:
                        ImagePath = "/eBook;component/Images/btnPic1.png";
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the children and adds them to _Container in the order button, icon, name text,
        /// which is the order originSize depends on.
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            this.IsMoveable = true;
            this.IsSizeable = true;
            this.IsUserDrawing = true;
            this.IsEraseable = true;

            _Container = new Canvas();

            _Btn1 = new Button();
            this._Container.Children.Add(_Btn1);

            // The icon comes from ImagePath, so this replaces whatever source the constructor set.
            this.GetImagePath();
            BitmapImage backImage = new BitmapImage(new Uri(ImagePath, UriKind.RelativeOrAbsolute));
            BackGroundImage.Source = backImage;
            BackGroundImage.Stretch = Stretch.Fill;

            this._Container.Children.Add(BackGroundImage);

            BackGroundImage.Height = 35;
            BackGroundImage.Width = 35;
            // Two clicks on the icon within 300 milliseconds open the attached file through
            // Btn2_Click.
            DoubleClickExtender doubleClickExtend = new DoubleClickExtender(BackGroundImage, 300);
            doubleClickExtend.DoubleClick += Btn2_Click;

            _Btn1.Width = 20;
            _Btn1.Height = 20;

            Image imgBtn = new Image();
            string uri = "/eBook;component/Images/openToolStripButton.Image.png";
            BitmapImage backBtn = new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
            imgBtn.Source = backBtn;
            imgBtn.Stretch = Stretch.Fill;

            _Btn1.Content = imgBtn;
            // Removing the handler before adding it leaves exactly one Click subscription on the
            // button.
            _Btn1.Click -= Btn1_Click;
            _Btn1.Click += new RoutedEventHandler(Btn1_Click);

            _fileName = new TextBlock();
            // The name line spans the button width, the icon width and the button width again: 20
            // + 35 + 20 = 75 pixels.
            _fileName.Width = this._Btn1.Width + this.BackGroundImage.Width + this._Btn1.Width;
            _fileName.Height = 25;
            _fileName.TextAlignment = TextAlignment.Left;
            _fileName.VerticalAlignment = VerticalAlignment.Bottom;
            _fileName.FontSize = 12;
            _fileName.Text = this.FileName;
            _fileName.Tag = this.FilePath;
            setToolTip();
            this._Container.Children.Add(_fileName);

            // The default inner size is 20 + 35 = 55 wide and 20 + 35 + 25 = 80 high.
            this._Container.Width = this._Btn1.Width + this.BackGroundImage.Width;
            this._Container.Height = this._Btn1.Height + this.BackGroundImage.Height + this._fileName.Height;

            // Only a zero or negative stored size is replaced by the 55 by 80 default, so bounds
            // that are already set are kept.
            if (this._BoundaryPoint.Width <= 0)
            {
                this._BoundaryPoint.Width = _Container.Width;
                this.OBJ_W = _Container.Width;
            }
            if (this._BoundaryPoint.Height <= 0)
            {
                this._BoundaryPoint.Height = _Container.Height;
                this.OBJ_H = _Container.Height;
            }

            this._Container.SetValue(Canvas.LeftProperty, 0.0);
            this._Container.SetValue(Canvas.TopProperty, 0.0);

            this._Btn1.SetValue(Canvas.LeftProperty, 0.0);
            this._Btn1.SetValue(Canvas.TopProperty, 0.0);

            // The icon sits diagonally below the button at (20, 20), and the name text starts at
            // (0, 55), directly under the icon.
            this.BackGroundImage.SetValue(Canvas.LeftProperty, this._Btn1.Width);
            this.BackGroundImage.SetValue(Canvas.TopProperty, this._Btn1.Height);

            this._fileName.SetValue(Canvas.LeftProperty, 0.0);
            this._fileName.SetValue(Canvas.TopProperty, this._Btn1.Height + this.BackGroundImage.Height);


            this.Children.Add(_Container);
        }

        /// <summary>
        /// Splits FilePath on backslash, slash and dot and joins the last two pieces, so
        /// "C:\docs\report.pdf" becomes "report.pdf". The path must split into at least two pieces
        /// for arr.Length - 2 to be a valid index.
        /// </summary>
        public void setToolTip()
        {
            string[] arr = FilePath.Split(new char[] { '\\', '/', '.' });
            ToolTipService.SetToolTip(this._fileName, arr[arr.Length - 2] + "." + arr[arr.Length - 1]);
        }

        /// <summary>
        /// Derives the icon again after FileType changes; with an empty FileType it reloads the
        /// current ImagePath.
        /// </summary>
        public void ChangeImage()
        {
            GetImagePath();
            BitmapImage backImage = new BitmapImage(new Uri(ImagePath, UriKind.RelativeOrAbsolute));
            this.BackGroundImage.Source = backImage;
        }

        /// <summary>
        /// Calls the hosting page's global JavaScript function openFileDialog with the argument
        /// "changepath" and discards its return value.
        /// </summary>
        private void Btn1_Click(object sender, EventArgs e)
        {
            HtmlPage.Window.Invoke("openFileDialog", new object[] { "changepath" });
        }
        /// <summary>
        /// Calls the page's OpenFileCMD function with this object's FilePath.
        /// </summary>
        private void Btn2_Click(object sender, EventArgs e)
        {
            HtmlPage.Window.Invoke("OpenFileCMD", new object[] { FilePath });
        }

        /// <summary>
        /// 重新调整对象的显示大小
        /// </summary>
        /// <param name="parentW"> 调整后父容器的宽度 </param>
        /// <param name="parentH"> 调整后父容器的高度 </param>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Ratios are taken against _InitialTargetSize, the parent size from the previous call,
            // and applied to the new parent size. For example, width 55 at X 100 in an 800-wide
            // parent becomes targetW 110 and targetX 200 in a 1600-wide parent.
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            try
            {
                double ScaleW = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
                double ScaleH = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
                double ScaleX = this._BoundaryPoint.X / this._InitialTargetSize.Width;
                double ScaleY = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

                double targetW = this._ParentWidth * ScaleW;
                double targetH = this._ParentHeight * ScaleH;

                double targetX = this._ParentWidth * ScaleX;
                double targetY = this._ParentHeight * ScaleY;

                // The normal branch snapshots the children into originSize and scales them by
                // targetW / OBJ_W. In the example, 110 / 55 = 2, so the 20-pixel button becomes 40
                // pixels and its position doubles too.
                if (!isloading)
                {
                    double Sw = targetW / OBJ_W;
                    double Sh = targetH / OBJ_H;
                    double Sx = targetX / OBJ_X;
                    double Sy = targetY / OBJ_Y;

                    int i = 0;
                    foreach (FrameworkElement c in _Container.Children)
                    {
                        originSize[i].Width = c.Width;
                        originSize[i].Height = c.Height;
                        originSize[i].X = (double)c.GetValue(Canvas.LeftProperty);
                        originSize[i].Y = (double)c.GetValue(Canvas.TopProperty);
                        i++;
                    }
                    ChildrenReScaling3(Sw, Sh);
                }
                else
                {
                    // After LoadXML the children still have Initial's default 55 by 80 layout
                    // while OBJ_W and OBJ_H hold the loaded size. These factors map the default
                    // layout onto the loaded bounds; for example, a loaded width of 110 gives 110
                    // / 55 = 2.
                    int i = 0;
                    foreach (FrameworkElement c in _Container.Children)
                    {
                        originSize[i].Width = c.Width;
                        originSize[i].Height = c.Height;
                        originSize[i].X = (double)c.GetValue(Canvas.LeftProperty);
                        originSize[i].Y = (double)c.GetValue(Canvas.TopProperty);
                        i++;
                    }

                    double Sw = OBJ_W / _Container.Width;
                    double Sh = OBJ_H / _Container.Height;

                    ChildrenReScaling3(Sw, Sh);

                    // Clearing the flag sends later calls down the proportional branch.
                    this.isloading = false;
                }

                this._Container.Width = targetW;
                this._Container.Height = targetH;

                base.SetValue(Canvas.LeftProperty, targetX);
                base.SetValue(Canvas.TopProperty, targetY);

                // Storing the new parent size makes it the baseline for the next call, so
                // successive calls scale from the latest size instead of compounding.
                this._InitialTargetSize.Width = parentW;
                this._InitialTargetSize.Height = parentH;

                this._BoundaryPoint.X = targetX;
                this._BoundaryPoint.Y = targetY;
                this._BoundaryPoint.Width = targetW;
                this._BoundaryPoint.Height = targetH;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Multiplies each child's current size and position, so repeated calls compound.
        /// </summary>
        private void ChildrenReScaling(double ScaleW, double ScaleH, double ScaleX, double ScaleY)
        {
            foreach (FrameworkElement c in _Container.Children)
            {
                c.Width *= ScaleW;
                c.Height *= ScaleH;
                c.SetValue(Canvas.LeftProperty,
                    (double)c.GetValue(Canvas.LeftProperty) * ScaleX);
                c.SetValue(Canvas.TopProperty,
                    (double)c.GetValue(Canvas.TopProperty) * ScaleY);
            }
        }
        /// <summary>
        /// Starts from the originSize snapshot like ChildrenReScaling3, but uses separate factors
        /// for position and size.
        /// </summary>
        private void ChildrenReScaling2(double ScaleW, double ScaleH, double ScaleX, double ScaleY)
        {
            int i = 0;
            foreach (FrameworkElement c in _Container.Children)
            {
                c.Width = originSize[i].Width * ScaleW;
                c.Height = originSize[i].Height * ScaleH;
                c.SetValue(Canvas.LeftProperty,
                    originSize[i].X * ScaleX);
                c.SetValue(Canvas.TopProperty,
                    originSize[i].Y * ScaleY);
                i++;
            }
        }
        /// <summary>
        /// Sets each child to its originSize snapshot times the factors, scaling positions by the
        /// same width and height factors so the layout keeps its proportions. Because it starts
        /// from the snapshot, a second call with new factors replaces the earlier result instead of
        /// compounding it. originSize must hold an entry for every child.
        /// </summary>
        private void ChildrenReScaling3(double ScaleW, double ScaleH)
        {
            int i = 0;
            foreach (FrameworkElement c in _Container.Children)
            {
                c.Width = originSize[i].Width * ScaleW;
                c.Height = originSize[i].Height * ScaleH;
                c.SetValue(Canvas.LeftProperty, originSize[i].X * ScaleW);
                c.SetValue(Canvas.TopProperty, originSize[i].Y * ScaleH);
                i++;
            }
        }

        /// <summary>
        /// Records the children's current layout into originSize, the baseline that
        /// ChildrenReScaling3 multiplies.
        /// </summary>
        public void SaveOriginSize(double x, double y)
        {
            int i = 0;
            foreach (FrameworkElement c in _Container.Children)
            {
                originSize[i].Width = c.Width;
                originSize[i].Height = c.Height;
                originSize[i].X = (double)c.GetValue(Canvas.LeftProperty);
                originSize[i].Y = (double)c.GetValue(Canvas.TopProperty);
                i++;
            }
            originX = x;
            originY = y;
        }


        /// <summary>
        /// The drag offset runs from p1 to p2. Top and left edges shrink as the pointer moves right
        /// or down and move the object's origin to p2; right and bottom edges grow with the offset
        /// and keep the origin.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double offsetX = p2.X - p1.X;
            double offsetY = p2.Y - p1.Y;

            double definition = 10.0;   //不允许图片放得比definition小

            double targetW, targetH;
            switch (corner)
            {
                case PositionCorner.Top:
                    // When a new size is 10 or less, the boundary falls back to the inner canvas's
                    // current size, which holds the last accepted size, and the position is left
                    // unchanged.
                    targetH = originH - offsetY;
                    if (targetH <= definition) this._BoundaryPoint.Height = this._Container.Height;
                    else
                    {
                        this._BoundaryPoint.Height = targetH;
                        this._Container.Height = this._BoundaryPoint.Height;

                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.LeftTop:
                    targetW = originW - offsetX;
                    targetH = originH - offsetY;
                    // At corners, a too-small value on either axis rejects both, so width and
                    // height change together or not at all.
                    if (targetW <= definition || targetH <= definition)
                    {
                        this._BoundaryPoint.Width = this._Container.Width;
                        this._BoundaryPoint.Height = this._Container.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = targetW;
                        this._BoundaryPoint.Height = targetH;
                        this._Container.Width = this._BoundaryPoint.Width;
                        this._Container.Height = this._BoundaryPoint.Height;

                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.Left:
                    targetW = originW - offsetX;
                    if (targetW <= definition) this._BoundaryPoint.Width = this._Container.Width;
                    else
                    {
                        this._BoundaryPoint.Width = targetW;
                        this._Container.Width = this._BoundaryPoint.Width;

                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;

                case PositionCorner.LeftDown:
                    targetW = originW - offsetX;
                    targetH = originH + offsetY;
                    if (targetW <= definition || targetH <= definition)
                    {
                        this._BoundaryPoint.Width = this._Container.Width;
                        this._BoundaryPoint.Height = this._Container.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = targetW;
                        this._BoundaryPoint.Height = targetH;
                        this._Container.Width = this._BoundaryPoint.Width;
                        this._Container.Height = this._BoundaryPoint.Height;

                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;

                case PositionCorner.RightTop:
                    targetW = originW + offsetX;
                    targetH = originH - offsetY;
                    if (targetW <= definition || targetH <= definition)
                    {
                        this._BoundaryPoint.Width = this._Container.Width;
                        this._BoundaryPoint.Height = this._Container.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = targetW;
                        this._BoundaryPoint.Height = targetH;
                        this._Container.Width = this._BoundaryPoint.Width;
                        this._Container.Height = this._BoundaryPoint.Height;

                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.Right:
                    // With originW 55, dragging the right edge from X 200 to 230 gives 85;
                    // dragging it to 150 gives 5, which is rejected.
                    targetW = originW + offsetX;
                    if (targetW <= definition) this._BoundaryPoint.Width = this._Container.Width;
                    else
                    {
                        this._BoundaryPoint.Width = targetW;
                        this._Container.Width = this._BoundaryPoint.Width;
                    }
                    break;

                case PositionCorner.RightDown:
                    targetW = originW + offsetX;
                    targetH = originH + offsetY;
                    if (targetW <= definition || targetH <= definition)
                    {
                        this._BoundaryPoint.Width = this._Container.Width;
                        this._BoundaryPoint.Height = this._Container.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = targetW;
                        this._BoundaryPoint.Height = targetH;
                        this._Container.Width = this._BoundaryPoint.Width;
                        this._Container.Height = this._BoundaryPoint.Height;
                    }
                    break;
                case PositionCorner.Bottom:
                    targetH = originH + offsetY;
                    if (targetH <= definition) this._BoundaryPoint.Height = this._Container.Height;
                    else
                    {
                        this._BoundaryPoint.Height = targetH;
                        this._Container.Height = this._BoundaryPoint.Height;
                    }
                    break;
            }

            // The factors are relative to originW and originH, not to the current size. For
            // example, 85 / 55 ≈ 1.55 is applied to the originSize snapshot, so that snapshot must
            // hold the layout at originW by originH.
            double Sw = this._BoundaryPoint.Width / originW;
            double Sh = this._BoundaryPoint.Height / originH;
            double temX = this._BoundaryPoint.Width / originW;
            double temY = this._BoundaryPoint.Height / originH;

            ChildrenReScaling3(Sw, Sh);
            // Syncing the container and the Canvas position from _BoundaryPoint covers both the
            // accepted and the rejected cases.
            this._Container.Width = this._BoundaryPoint.Width;
            this._Container.Height = this._BoundaryPoint.Height;

            this.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);
            this.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);
        }

        /// <summary>
        /// Each attribute is read through .Value, so a missing attribute throws a
        /// NullReferenceException. isDefaultFileName becomes true only for the exact text "true",
        /// which is how SaveObject writes a true bool.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);
            this.FileName = el.Attribute("FileName").Value;
            this.FilePath = el.Attribute("FilePath").Value;
            this.ImagePath = el.Attribute("BackGroundImagePath").Value;
            if (el.Attribute("isDefaultFileName").Value == "true") this.isDefaultFileName = true;
            else this.isDefaultFileName = false;

            // Places and sizes the outer element from the loaded bounds; the children keep their
            // current layout until the next ReScaling.
            this.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);
            this.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);
            this.Width = this._BoundaryPoint.Width;
            this.Height = this._BoundaryPoint.Height;
            // Tells the next ReScaling to fit the default child layout into these loaded bounds.
            this.isloading = true;
        }
        /// <summary>
        /// Writes the base info plus FileName, FilePath, BackGroundImagePath and isDefaultFileName.
        /// This method does not write FileType, so after LoadXML the icon comes from the saved
        /// path.
        /// </summary>
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(el);
            el.Add(new XAttribute("FileName", this.FileName));
            el.Add(new XAttribute("FilePath", this.FilePath));
            el.Add(new XAttribute("BackGroundImagePath", this.ImagePath));
            el.Add(new XAttribute("isDefaultFileName", this.isDefaultFileName));
            return el;
        }

        /// <summary>
        /// Builds a new object with the same file data and position but a fresh identifier and
        /// name, then lets Initial create its children.
        /// </summary>
        public WhiteboardObjectBase Clone()
        {
            AttachmentObject newPic = new AttachmentObject();

            newPic._ObjectType = this._ObjectType;
            newPic.FileName = this.FileName;
            newPic.FilePath = this.FilePath;
            newPic.FileType = this.FileType;
            newPic.ImagePath = this.ImagePath;
            newPic.isDefaultFileName = this.isDefaultFileName;

            // These two lines reposition this source object, not the copy, from its own bounds.
            this.SetValue(Canvas.LeftProperty, this._BoundaryPoint.X);
            this.SetValue(Canvas.TopProperty, this._BoundaryPoint.Y);

            newPic._FormatterType = "AttachmentObject";
            newPic._Identifier = MD5Core.GetHashString("AttachmentObject" + System.Guid.NewGuid().ToString());
            newPic._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            newPic._ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            newPic._PixelSize = 3;
            newPic._Name = "AttachmentObject-" + System.DateTime.Now.ToString();
            newPic._IsSelected = "0";
            newPic._LayerIndex = 1;
            newPic._OrderIndex = 1;
            newPic._Visible = "true";

            // OBJ_W and OBJ_H are not copied, so the copy's size comes from what Initial finds in
            // its boundary; a zero or negative size becomes the 55 by 80 default.
            newPic.OBJ_X = this.OBJ_X;
            newPic.OBJ_Y = this.OBJ_Y;

            newPic.InitialTargetSize = this.InitialTargetSize;

            newPic.Initial();

            // The copy's originSize takes the source's current child layout, while the copy's own
            // children keep Initial's default layout.
            int i = 0;
            foreach (FrameworkElement c in _Container.Children)
            {
                newPic.originSize[i].Width = c.Width;
                newPic.originSize[i].Height = c.Height;
                newPic.originSize[i].X = (double)c.GetValue(Canvas.LeftProperty);
                newPic.originSize[i].Y = (double)c.GetValue(Canvas.TopProperty);
                i++;
            }

            return newPic;
        }

        /// <summary>
        /// Moves through the OBJ_ setters, so the stored bounds and the Canvas position both
        /// change.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;

        }
        /// <summary>
        /// Returns this object when its bounds overlap r and null when they don't. The stored
        /// rectangle is copied first because Intersect changes the Rect it is called on.
        /// </summary>
        public WhiteboardObjectBase GetUnion(Rect r)
        {
            Rect result = new Rect();
            result.Width = this._BoundaryPoint.Width;
            result.Height = this._BoundaryPoint.Height;
            result.X = this._BoundaryPoint.X;
            result.Y = this._BoundaryPoint.Y;

            result.Intersect(r);
            if (!result.IsEmpty)
            {
                return this;
            }
            else return null;
        }

        /// <summary>
        /// Selection is shown by halving the inner canvas's opacity; the outer element's own
        /// opacity is not changed.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                this._Container.Opacity = 0.5;
            }
            else
            {
                this._Container.Opacity = 1.0;
            }
        }
        /// <summary>
        /// Resource path of the icon; set by GetImagePath or LoadXML and written by SaveObject.
        /// </summary>
        public string ImagePath;
        /// <summary>
        /// Set by LoadXML and cleared by the next ReScaling, it chooses which branch that call
        /// takes.
        /// </summary>
        public bool isloading;
        /// <summary>
        /// Set by the constructor, LoadXML and Clone, and written to XML by SaveObject.
        /// </summary>
        public bool isDefaultFileName;
    }
}
