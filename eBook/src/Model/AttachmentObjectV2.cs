/*
 * Represents a file attachment on a whiteboard page as a small widget: an open-file button, an
 * icon chosen from the file extension, and a name label with a text box laid over it for renaming.
 * The constructor or LoadXML fills the file fields, then Initial builds the child controls inside
 * one canvas and sizes the object from that layout. A new file goes through changeFilePath, which
 * updates path, name, type, icon and tooltip together, and double-clicking the icon asks the
 * hosting page to open the file. ReScaling, Resizing and DrawObject keep the children in
 * proportion by scaling the snapshot held in originSize, and SaveObject writes the attributes
 * LoadXML reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Windows.Browser;
using eBook.Utility;

namespace eBook.Model
{
    /// <summary>
    /// 附件物件
    /// </summary>
    public class AttachmentObjectV2 : WhiteboardObjectBaseV2,ISaveable
    {
        #region fields and Properties
        private string _ObjectType;
        private Canvas _Container;
        private Button _Btn1;
        private Image BackGroundImage = new Image();
        public string FileName;
        public string FilePath;
        public string FileType;
        public TextBlock _fileName;
        /// <summary>
        /// One snapshot per container child, in the order Initial adds them (button, icon, name
        /// label, rename box), so the four slots line up with the four children; the rescaling code
        /// indexes it by that order.
        /// </summary>
        private Rect[] originSize=new Rect[4];//store original size from children element
        private double originX;
        private double originY;
        public string ImagePath;
        /// <summary>
        /// True from LoadXML until the next ReScaling: while set, Initial keeps the loaded bounds
        /// and ReScaling fits the freshly built children to the saved OBJ_W and OBJ_H once, then
        /// clears it.
        /// </summary>
        public bool isloading=false;
        /// <summary>
        /// While true, choosing a new file also replaces the shown name with the file's own name;
        /// renaming through the text box sets it to false so a chosen name sticks.
        /// </summary>
        public bool isDefaultFileName=false;
        /// <summary>
        /// Rename box placed exactly over the name label; the handlers keep only one of the two
        /// visible at a time.
        /// </summary>
        public TextBox InputFileName;
        #endregion

        #region Constructor
        public AttachmentObjectV2(string Type, ImageSource backGroundSource, string fileName, string filePath, string fileType, bool defaultFuleName)
        {
            _ObjectType = Type;
            // This source is replaced in Initial by the icon chosen from fileType.
            BackGroundImage.Source = backGroundSource;
            FileName = fileName;
            FilePath = filePath;
            FileType = fileType;
            _FormatterType = "AttachmentObject";
            // The identifier hashes the type name with a new Guid, so each object gets its own
            // value.
            _Identifier = MD5Core.GetHashString(this._FormatterType + Guid.NewGuid().ToString());
            _BackColor = Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            _Name = "AttachmentObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";
            OBJ_X = 50;
            OBJ_Y = 50;
            isloading = false;
            isDefaultFileName = defaultFuleName;
            // Initial needs FileType and FilePath already set: it picks the icon from the type and
            // builds the tooltip from the path.
            this.Initial();
        }
        /// <summary>
        /// Builds no controls; Initial must run before the object is drawn, scaled or resized,
        /// since those methods use _Container and its children.
        /// </summary>
        public AttachmentObjectV2() { }
        #endregion

        #region Private Methods
        /// <summary>
        /// 依照檔案種類取得要顯示的圖片
        /// </summary>
        public void GetImagePath()
        {
            // With FileType null or empty, ImagePath keeps whatever it held, such as a path
            // LoadXML read from BackGroundImagePath, and Initial then loads that.
            if (!String.IsNullOrEmpty(FileType))
            {
                // Matching ignores case, so ".PDF" and ".pdf" give the same icon; the cases
                // include the leading dot, as System.IO.Path.GetExtension returns it in
                // changeFilePath.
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
                    // Any extension not listed above gets the generic picture.
                    default:
                        ImagePath = "/eBook;component/Images/btnPic1.png";
                        break;
                }
            }
        }
        /// <summary>
        /// Initial Attachment Object
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            this.IsMoveable = true;
            this.IsSizeable = true;
            this.IsUserDrawing = true;
            this.IsEraseable = true;
            // All visual parts live in this one canvas, which becomes the object's child; sizing
            // and scaling act on it and its children.
            _Container = new Canvas();
            
            _Btn1 = new Button();
            _Btn1.Width = 20;
            _Btn1.Height = 20;
            this._Btn1.SetValue(Canvas.LeftProperty, Convert.ToDouble(0.0));
            this._Btn1.SetValue(Canvas.TopProperty, Convert.ToDouble(0.0));
            Image tempImg = new Image();
            tempImg.Source = new BitmapImage(new Uri("/eBook;component/Images/openToolStripButton.Image.png", UriKind.Relative));
            tempImg.Stretch = Stretch.Fill;
            _Btn1.Content = tempImg;
            // Removing the handler before adding it keeps exactly one subscription on this button.
            _Btn1.Click -= new RoutedEventHandler(Btn1_Click);
            _Btn1.Click += new RoutedEventHandler(Btn1_Click);
            _Container.Children.Add(_Btn1);
            // ImagePath must be non-null here, because the Uri constructor rejects null.
            GetImagePath();
            BitmapImage source = new BitmapImage(new Uri(ImagePath, UriKind.Relative));
            this.BackGroundImage.Source = source;
            this.BackGroundImage.Stretch = Stretch.Fill;
            _Container.Children.Add(BackGroundImage);
            BackGroundImage.Height = 35;
            BackGroundImage.Width = 35;
            // The extender raises DoubleClick on the icon, and Btn2_Click then opens the attached
            // file.
            Dizzy.DoubleClick.DoubleClickExtender ext = new Dizzy.DoubleClick.DoubleClickExtender(BackGroundImage,300);
            ext.DoubleClick +=new Dizzy.DoubleClick.MyEventHandler(Btn2_Click);
            _fileName = new TextBlock();
            // The label spans button, icon and button again, 20 + 35 + 20 = 75, wider than the 55
            // wide container, and centres its text across that width.
            _fileName.Width = _Btn1.Width + BackGroundImage.Width + _Btn1.Width;
            _fileName.Height = 25;
            _fileName.TextAlignment = TextAlignment.Center;
            _fileName.VerticalAlignment = VerticalAlignment.Bottom;
            _fileName.FontSize = 12;
            _fileName.Text = FileName;
            _fileName.Tag = FilePath;
            _fileName.MouseLeftButtonDown += new MouseButtonEventHandler(_fileName_MouseLeftButtonDown);
            setToolTip();
            _Container.Children.Add(_fileName);
            // Layout size: width 20 + 35 = 55 and height 20 + 35 + 25 = 80, with the icon offset
            // diagonally by the button's size and the label beneath it.
            _Container.Width = (_Btn1.Width + BackGroundImage.Width);
            _Container.Height = (_Btn1.Height + BackGroundImage.Height +_fileName.Height);
            // Only a new object takes the layout size as its bounds, and only where no positive
            // size is set; with isloading true, as LoadXML leaves it, the saved bounds stay.
            if (isloading==false)
            {
                if (_BoundaryPoint.Width <= 0)
                {
                    _BoundaryPoint.Width = _Container.Width;
                    OBJ_W = _Container.Width;
                }
                if (_BoundaryPoint.Height <= 0)
                {
                    _BoundaryPoint.Height = _Container.Height;
                    OBJ_H = _Container.Height;
                }
            }
            this._Container.SetValue(Canvas.LeftProperty, Convert.ToDouble(0));
            this._Container.SetValue(Canvas.TopProperty, Convert.ToDouble(0));

            // The icon sits at (20, 20), just below and right of the button; the label then starts
            // at top 20 + 35 = 55.
            this.BackGroundImage.SetValue(Canvas.LeftProperty, Convert.ToDouble(_Btn1.Width));
            this.BackGroundImage.SetValue(Canvas.TopProperty, Convert.ToDouble(_Btn1.Height));
            this._fileName.SetValue(Canvas.LeftProperty, Convert.ToDouble(0));
            this._fileName.SetValue(Canvas.TopProperty, Convert.ToDouble(_Btn1.Height + this.BackGroundImage.Height));

            // The rename box copies the label's position and size and starts collapsed; clicking
            // the label swaps the two.
            InputFileName = new TextBox();
            this.InputFileName.SetValue(Canvas.LeftProperty, this._fileName.GetValue(Canvas.LeftProperty));
            this.InputFileName.SetValue(Canvas.TopProperty, this._fileName.GetValue(Canvas.TopProperty));
            this.InputFileName.Width = _fileName.Width;
            this.InputFileName.Height = _fileName.Height;
            this.InputFileName.Visibility = Visibility.Collapsed;
            this.InputFileName.TextInput += new System.Windows.Input.TextCompositionEventHandler(InputFileName_TextInput);
            this.InputFileName.LostFocus += new RoutedEventHandler(InputFileName_LostFocus);
            _Container.Children.Add(InputFileName);
            this.Children.Add(_Container);
        }

        /// <summary>
        /// 當檔名輸入框失去焦點時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void InputFileName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Non-empty text commits the new name and marks it as user-chosen; empty text drops
            // the edit and keeps the old name. Either way the label ends up shown and the box
            // hidden.
            if(!string.IsNullOrEmpty(InputFileName.Text))
            {
                FileName = InputFileName.Text;
                _fileName.Text = InputFileName.Text;
                this.InputFileName.Visibility = Visibility.Collapsed;
                this._fileName.Visibility = Visibility.Visible;
                isDefaultFileName = false;
            }
            else
            {
                this._fileName.Visibility = Visibility.Visible;
                InputFileName.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 當檔名輸入框正輸入時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void InputFileName_TextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text updates the name while the box stays open. Editing ends when the box
            // loses focus.
            if(!string.IsNullOrEmpty(InputFileName.Text))
            {
                FileName = InputFileName.Text;
                _fileName.Text = InputFileName.Text;
                this.InputFileName.Visibility = Visibility.Visible;
                this._fileName.Visibility = Visibility.Collapsed;
                isDefaultFileName = false;
            }
        }
        /// <summary>
        /// 當編輯檔名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _fileName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // InputFileName_LostFocus brings the label back when editing ends.
            _fileName.Visibility = Visibility.Collapsed;
            this.InputFileName.Visibility = Visibility.Visible;
            this.InputFileName.Focus();    
        }
        /// <summary>
        /// 設定滑鼠上去會出現的檔名
        /// </summary>
        public void setToolTip()
        {
            // Splitting on separators and dots and joining the last two pieces gives the name with
            // its extension, e.g. "docs\report.pdf" splits into docs, report, pdf and shows
            // "report.pdf". FilePath needs at least one separator or dot, otherwise
            // pathTemp.Length - 2 is negative and the index throws.
            string[] pathTemp = FilePath.Split('\\', '/', '.');
            ToolTipService.SetToolTip(_fileName, pathTemp[pathTemp.Length-2]+"."+pathTemp[pathTemp.Length-1]);
        }
        /// <summary>
        /// 更換顯示圖片
        /// </summary>
        public void ChangeImage()
        {
            // Reloads only the icon from the current FileType; size and position stay as they are.
            GetImagePath();
            BitmapImage source = new BitmapImage(new Uri(ImagePath, UriKind.Relative));
            this.BackGroundImage.Source = source;
        }
        /// <summary>
        ///更改附件檔案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn1_Click(object sender, System.EventArgs e)
        {
            // Recording this object as the selection makes changeFilePath, when Config.OverPage is
            // set, apply the new file to this same object.
            PlayFunction.SelectedObject = this;
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = false;
            bool? result = fileDialog.ShowDialog();
            string destPath="";
            try
            {
              fileDialog.File.CopyTo(@"C:\1.jpg");
            }
            catch (Exception ex)
            {
                destPath= StringExtensions.SearchForFilePathName(ex.Message);
            }
            // An empty destPath makes changeFilePath do nothing.
            changeFilePath(destPath);
        }
        /// <summary>
        /// 圖示點兩下時開啟檔案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Btn2_Click(object sender, System.EventArgs e)
        {
            string _filePath = "";

            _filePath = Utility.IO.TryToGetAbsluteLocalString(FilePath, Config.LocalStartupFolderPath);
            // HtmlPage.Window.Invoke calls the hosting page's JavaScript function named
            // OpenFileCMD, passing the resolved path.
            HtmlPage.Window.Invoke("OpenFileCMD", _filePath);
        }
        

        /// <summary>
        /// 基本更改設定檔案路徑
        /// </summary>
        /// <param name="txt"></param>
        public void changeFilePath(string txt)
        {
            // Null or empty input changes nothing.
            if (!String.IsNullOrEmpty(txt))
            {
                // Declared dynamic so the member accesses below resolve at run time on whichever
                // object is chosen; it starts as this object.
                dynamic ParentObject = this;
                // With Config.OverPage set and an object selected, the change goes to the selected
                // object instead of this one.
                if (Config.OverPage)
                    if (PlayFunction.SelectedObject != null)
                        ParentObject = PlayFunction.SelectedObject as AttachmentObjectV2;
                // FilePath first holds the raw path so the name can be derived from it; it is
                // replaced with the converted path further down.
                ParentObject.FilePath = txt;
                string[] pathTemp = txt.Split('\\', '/', '.');
                // Only a name that still follows the file is replaced; e.g. txt
                // "D:\docs\plan.xlsx" splits into D:, docs, plan, xlsx and gives "plan.xlsx".
                if (ParentObject.isDefaultFileName == true)
                {
                    ParentObject._fileName.Text = pathTemp[pathTemp.Length - 2] + "." + pathTemp[pathTemp.Length - 1];
                    ParentObject.FileName = pathTemp[pathTemp.Length - 2] + "." + pathTemp[pathTemp.Length - 1];
                }
                // FileType must be set before ChangeImage, which reads it; GetExtension keeps the
                // dot, e.g. ".xlsx", matching GetImagePath's cases.
                ParentObject.FileType = System.IO.Path.GetExtension(txt);
                // The stored path becomes the result of the Utility.IO calls, taken against
                // Config.LocalStartupFolderPath; Btn2_Click resolves it against the same folder.
                ParentObject.FilePath = Utility.IO.TryToGetRelatedUri(Config.LocalStartupFolderPath, Utility.IO.TryToCopyToResourceFolder(txt));
                ParentObject.ChangeImage();
                // The tooltip is rebuilt from the converted path, so that path needs the
                // separator-or-dot form setToolTip expects.
                ParentObject.setToolTip();
            }
        }
        /// <summary>
        /// Maps the object onto a parent of a new size, keeping the fraction of the parent its
        /// bounds had against _InitialTargetSize. For example, a 55 wide object on a 1000 wide
        /// target gives ScaleW 0.055; on a 2000 wide parent it becomes 110 wide, and a left of 100
        /// becomes 200. The new parent size is then stored as _InitialTargetSize, so the next call
        /// scales from this one. A zero _InitialTargetSize yields infinite or NaN scales, since
        /// double division does not throw.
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

                double new_ParentW = _ParentWidth * ScaleW;
                double new_ParentH = _ParentHeight * ScaleH;
                double new_left = _ParentWidth * ScaleX;
                double new_top = _ParentHeight * ScaleY;
                // A normal rescale scales the children by the new width over OBJ_W; e.g. 110 / 55
                // = 2 doubles the sizes and offsets of button, icon and label.
                if (isloading==false)
                {
                    double scale_ParentW = new_ParentW / OBJ_W;
                    double scale_ParentH = new_ParentH / OBJ_H;
                    double scale_Parentx = new_left / OBJ_X;
                    double scale_Parenty = new_top / OBJ_Y;
                    // The snapshot is taken first because ChildrenReScaling3 multiplies these
                    // stored values rather than the live ones.
                    int i = 0;
                    foreach (FrameworkElement item in _Container.Children)
                    {
                        originSize[i].Width = item.Width;
                        originSize[i].Height = item.Height;
                        originSize[i].X = (double)item.GetValue(Canvas.LeftProperty);
                        originSize[i].Y = (double)item.GetValue(Canvas.TopProperty);
                        i++;
                    }
                    
                    ChildrenReScaling3(scale_ParentW, scale_ParentH);
                }
                else
                {
                    // After loading, the children still have Initial's default 55 by 80 layout, so
                    // they are first fitted to the saved OBJ_W and OBJ_H, e.g. OBJ_W 110 gives 110
                    // / 55 = 2. Clearing isloading afterwards sends later calls down the normal
                    // branch.
                    int i = 0;
                    foreach (FrameworkElement item in _Container.Children)
                    {
                        originSize[i].Width = item.Width;
                        originSize[i].Height = item.Height;
                        originSize[i].X = (double)item.GetValue(Canvas.LeftProperty);
                        originSize[i].Y = (double)item.GetValue(Canvas.TopProperty);
                        i++;
                    }
                    double scaleW = OBJ_W / _Container.Width;
                    double scaleH = OBJ_H / _Container.Height;
                    ChildrenReScaling3(scaleW, scaleH);
                    isloading = false;
                }

                // Container and position follow the computed bounds, and _BoundaryPoint is updated
                // to match so the next call starts from here.
                _Container.Width = new_ParentW;
                _Container.Height = new_ParentH;
                this.SetValue(Canvas.LeftProperty, new_left);
                this.SetValue(Canvas.TopProperty, new_top);
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = new_left;
                _BoundaryPoint.Y = new_top;
                _BoundaryPoint.Width = new_ParentW;
                _BoundaryPoint.Height = new_ParentH;
            }
            catch (Exception)
            { throw; }
        }
        private void ChildrenReScaling(double ScaleW, double ScaleH, double ScaleX, double ScaleY)
        {
            foreach (FrameworkElement item in _Container.Children)
            {
                item.Width = item.Width * ScaleW;
                item.Height = item.Height * ScaleH;
                item.SetValue(Canvas.LeftProperty, (double)item.GetValue(Canvas.LeftProperty) * ScaleX);
                item.SetValue(Canvas.TopProperty, (double)item.GetValue(Canvas.TopProperty) * ScaleY);
            }
        }
        private void ChildrenReScaling2(double ScaleW, double ScaleH, double ScaleX, double ScaleY)
        {
            int i = 0;
            foreach (FrameworkElement item in _Container.Children)
            {
                item.Width = originSize[i].Width * ScaleW;
                item.Height = originSize[i].Height * ScaleH;
                item.SetValue(Canvas.LeftProperty, originSize[i].X * ScaleX);
                item.SetValue(Canvas.TopProperty, originSize[i].Y * ScaleY);
                i++;
            }
        }
        /// <summary>
        /// Scales each child from its originSize snapshot, using the width ratio for width and left
        /// and the height ratio for height and top, so the layout keeps its proportions; e.g. with
        /// 2 and 2 the icon goes from 35 at (20, 20) to 70 at (40, 40). The snapshot must be
        /// current and hold a slot for every child.
        /// </summary>
        private void ChildrenReScaling3(double ScaleW, double ScaleH)
        {
            int i = 0;
            foreach (FrameworkElement item in _Container.Children)
            {
                item.Width = originSize[i].Width * ScaleW;
                item.Height = originSize[i].Height * ScaleH;
                item.SetValue(Canvas.LeftProperty, originSize[i].X * ScaleW);
                item.SetValue(Canvas.TopProperty, originSize[i].Y * ScaleH);
                i++;
            }
        }

        /// <summary>
        /// Resizing scales children from this snapshot relative to originW and originH, so it must
        /// be taken while the object has the size later passed in as originW and originH.
        /// </summary>
        public override void SaveOriginSize()
        {
            int i = 0;
            foreach (FrameworkElement item in _Container.Children)
            {
                originSize[i].Width = item.Width;
                originSize[i].Height = item.Height;
                originSize[i].X = (double)item.GetValue(Canvas.LeftProperty);
                originSize[i].Y = (double)item.GetValue(Canvas.TopProperty);
                i++;
            }
        }

        /// <summary>
        /// p1 is where the drag started and p2 where it is now; originW and originH are the size at
        /// the start. Dragging a top or left edge moves that edge, so the size shrinks as the delta
        /// grows and the position moves to p2, while right and bottom edges grow with the delta.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double deltaX = p2.X - p1.X;
            double deltaY = p2.Y - p1.Y;
            // A size of 10 or below is refused: the affected OBJ size falls back to the
            // container's current size, so the object keeps its last accepted size instead of
            // collapsing or turning inside out.
            double minsize = 10;
            switch (corner)
            {
                case PositionCorner.Top:
                    // E.g. originH 80 and a drag from y 100 up to y 60 give deltaY -40 and a
                    // height of 80 - (-40) = 120.
                    double _new_h0 = originH - deltaY;
                    if (_new_h0 <= minsize)
                    {
                        OBJ_H = this._Container.Height;
                    }
                    else
                    {
                        OBJ_H = _new_h0;
                        _Container.Height = OBJ_H;
                        OBJ_Y = p2.Y;
                    }
                    break;
                case PositionCorner.LeftTop:
                    double _new_w1 = originW - deltaX;
                    double _new_h1 = originH - deltaY;
                    if (_new_w1 <= minsize || _new_h1 <= minsize)
                    {
                        OBJ_W = _Container.Width;
                        OBJ_H = _Container.Height;
                    }
                    else
                    {
                        OBJ_W = _new_w1;
                        OBJ_H = _new_h1;
                        _Container.Width = OBJ_W;
                        _Container.Height = OBJ_H;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        OBJ_X = p2.X;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        OBJ_Y = p2.Y;
                    }
                    break;
                case PositionCorner.Left:
                    double _new_w2 = originW - deltaX;
                    if (_new_w2 <= minsize)
                    {
                        OBJ_W = _Container.Width;
                    }
                    else
                    {
                        OBJ_W = _new_w2;
                        _Container.Width = OBJ_W;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        OBJ_X = p2.X;
                    }
                    break;
                case PositionCorner.LeftDown:
                    double _new_w3 = originW - deltaX;
                    double _new_h3 = originH + deltaY;
                    if (_new_w3 <= minsize || _new_h3 <= minsize)
                    {
                        OBJ_W = _Container.Width;
                        OBJ_H = _Container.Height;
                    }
                    else
                    {
                        OBJ_W = _new_w3;
                        OBJ_H = _new_h3;
                        _Container.Width = OBJ_W;
                        _Container.Height = OBJ_H;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    break;
                case PositionCorner.RightTop:
                    double _new_w4 = originW + deltaX;
                    double _new_h4 = originH - deltaY;
                    if (_new_w4 <= minsize || _new_h4 <= minsize)
                    {
                        OBJ_W = _Container.Width;
                        OBJ_H = _Container.Height;
                    }
                    else
                    {
                        OBJ_W = _new_w4;
                        OBJ_H = _new_h4;
                        _Container.Width = OBJ_W;
                        _Container.Height = OBJ_H;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                case PositionCorner.Right:
                    // E.g. originW 55 and a drag 55 to the right give 110.
                    double _new_w5 = originW + deltaX;
                    if (_new_w5 <= minsize)
                    {
                        OBJ_W = _Container.Width;
                    }
                    else
                    {
                        OBJ_W = _new_w5;
                        _Container.Width = OBJ_W;
                    }
                    break;
                case PositionCorner.RightDown:
                    double _new_w6 = originW + deltaX;
                    double _new_h6 = originH + deltaY;
                    if (_new_w6 <= minsize || _new_h6 <= minsize)
                    {
                        OBJ_W = _Container.Width;
                        OBJ_H = _Container.Height;
                    }
                    else
                    {
                        OBJ_W = _new_w6;
                        OBJ_H = _new_h6;
                        _Container.Width = OBJ_W;
                        _Container.Height = OBJ_H;
                    }
                    break;
                case PositionCorner.Bottom:
                    double _new_h7 = originH + deltaY;
                    if (_new_h7 <= minsize)
                    {
                        OBJ_H = _Container.Height;
                    }
                    else
                    {
                        OBJ_H = _new_h7;
                        _Container.Height = OBJ_H;
                    }
                    break;
            }
            // Children are scaled from the snapshot by final size over start size; e.g. OBJ_W 110
            // over originW 55 gives 2. A zero originW or originH yields infinite or NaN scales.
            double scaleW = OBJ_W / originW;
            double scaleH = OBJ_H / originH;
            ChildrenReScaling3(scaleW, scaleH);
        }

        /// <summary>
        /// Reads back the attributes SaveObject writes; a missing one makes Attribute return null
        /// so .Value throws, and isDefaultFileName must parse as a bool. Setting isloading tells
        /// Initial and the next ReScaling to keep the loaded size and fit to it.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);
            this.FileName = el.Attribute("FileName").Value;
            this.FilePath = el.Attribute("FilePath").Value;
            this.ImagePath = el.Attribute("BackGroundImagePath").Value;
            this.isDefaultFileName = bool.Parse(el.Attribute("isDefaultFileName").Value);
            this.isloading = true;
        }
        /// <summary>
        /// Rescales each child by the OBJ size over the container's current size and sets the
        /// container to OBJ_W and OBJ_H last, since every ratio divides by the container's old
        /// size. E.g. a 55 wide container with OBJ_W 110 turns the 20 wide button into 40 and moves
        /// the icon to left 40, doubling it from 35 to 70.
        /// </summary>
        public override void DrawObject()
        {
            _Btn1.Width = _Btn1.Width / _Container.Width * OBJ_W;
            _Btn1.Height = _Btn1.Height / _Container.Height * OBJ_H;
            this.BackGroundImage.SetValue(Canvas.TopProperty, Convert.ToDouble(_Btn1.Height));
            this.BackGroundImage.SetValue(Canvas.LeftProperty, Convert.ToDouble(_Btn1.Width));
            BackGroundImage.Width = BackGroundImage.Width / _Container.Width * OBJ_W;
            BackGroundImage.Height = BackGroundImage.Height / _Container.Height * OBJ_H;
            this._fileName.SetValue(Canvas.LeftProperty, Convert.ToDouble(0));
            this._fileName.SetValue(Canvas.TopProperty, Convert.ToDouble(_Btn1.Height + this.BackGroundImage.Height));
            _fileName.Width = _fileName.Width / _Container.Width * OBJ_W;
            _fileName.Height = _fileName.Height / _Container.Height * OBJ_H;
            this.InputFileName.SetValue(Canvas.LeftProperty, Convert.ToDouble(0));
            this.InputFileName.SetValue(Canvas.TopProperty, Convert.ToDouble(_Btn1.Height + this.BackGroundImage.Height));
            this.InputFileName.Width = this.InputFileName.Width / _Container.Width * OBJ_W;
            this.InputFileName.Height = this.InputFileName.Height/ _Container.Height*OBJ_H;
            this._Container.Width = OBJ_W;
            this._Container.Height = OBJ_H;
        }
        /// <summary>
        /// Base info goes first, then the four attributes LoadXML reads by the same names;
        /// ImagePath is saved so the icon can be restored on load. Each value must be non-null,
        /// since XAttribute rejects a null value.
        /// </summary>
        public XElement SaveObject()
        {
            XElement rootNode = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(rootNode);
            rootNode.Add(new XAttribute("FileName", FileName));
            rootNode.Add(new XAttribute("FilePath", FilePath));
            rootNode.Add(new XAttribute("BackGroundImagePath", ImagePath));
            rootNode.Add(new XAttribute("isDefaultFileName", isDefaultFileName));
            return rootNode;
        }
        /// <summary>
        /// Only records OBJ_X and OBJ_Y; this method does not move the control on its canvas.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }
        /// <summary>
        /// Selection is shown by dimming the whole widget to half opacity; deselecting restores
        /// full opacity.
        /// </summary>
        public void SwitchSelectedStyle(bool isSelected)
        {
            if (isSelected)
            {
                _Container.Opacity = 0.5;
            }
            else
            {
                _Container.Opacity = 1;
            }
        }
        #endregion 
    }
}
