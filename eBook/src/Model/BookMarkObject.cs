/*
 * Displays a bookmark on the whiteboard as a small canvas with a close button, two resize buttons,
 * an icon and a page-number label. It raises events for jumping to its page and for editing its
 * comment. The constructor styles the parts created by AttachmentObjectBase, and AdjustCoordinate
 * lays them out for the side named by Position; the resize buttons shrink or restore the container
 * through ChangeSize. The OBJ_ properties keep _BoundaryPoint in step with the element's canvas
 * position and size, and SaveObject writes the bookmark, with defaults filled in, as an XElement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows.Browser;
using Dizzy.DoubleClick;
using eBook.Utility;

namespace eBook.Model
{
    public class BookMarkObject : AttachmentObjectBase
    {
        public EventHandler JumpPageEvent;
        public EventHandler ReadyToModifyComment; 

        #region variable

        private int _JumpToIndex; // start from 0
        private string _Position;   //control button position : left, right
        private string _Comment;

        private string _bookmarkImgPath;

        private TextBlock _txtIndex;
        #endregion

        #region property

        /// <summary>
        /// The label and comment are filled from the index only while the label is empty, so only
        /// the first assignment sets them. For example, JumpToIndex = 4 shows "5" and makes the
        /// comment "5", and a later JumpToIndex = 9 leaves both as "5". The tooltip is always reset
        /// to the current comment.
        /// </summary>
        public int JumpToIndex
        {
            get { return _JumpToIndex; }
            set
            {
                _JumpToIndex = value;
                if (string.IsNullOrEmpty(_txtIndex.Text))
                {
                    _txtIndex.Text = (_JumpToIndex + 1).ToString();
                    _Comment = _txtIndex.Text;
                }
                ToolTipService.SetToolTip(this, _Comment);
            }
        }
        public string Position { get { return _Position; } set { _Position = value; } }
        public TextBlock TxtIndex { get { return _txtIndex; } set { _txtIndex = value; } }

        public string Comment { get { return _Comment; } set { _Comment = value; ToolTipService.SetToolTip(this, _Comment); } }

        /// <summary>
        /// Each OBJ_ setter stores the value in _BoundaryPoint and applies it at once to the
        /// element's Canvas.Left, Canvas.Top, Width or Height.
        /// </summary>
        public override double OBJ_X
        {
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
                this.SetValue(Canvas.LeftProperty, (double)value);
            }
        }
        public override double OBJ_Y
        {
            get
            {
                return _BoundaryPoint.Y;
            }
            set
            {
                _BoundaryPoint.Y = value;
                this.SetValue(Canvas.TopProperty, (double)value);
            }
        }
        public override double OBJ_W
        {
            get
            {
                return _BoundaryPoint.Width;
            }
            set
            {
                _BoundaryPoint.Width = value;
                this.Width = value;
            }
        }
        public override double OBJ_H
        {
            get
            {
                return _BoundaryPoint.Height;
            }
            set
            {
                _BoundaryPoint.Height = value;
                this.Height = value;
            }
        }

        public string BookmarkImagePath { get { return _bookmarkImgPath; } set { _bookmarkImgPath = value; } }
        #endregion

        public BookMarkObject()
            : base()
        {
            Initial();
        }

        #region initial method
         
        private void Initial()
        {
            // Removing the handler before adding it leaves a single copy attached.
            _BtnClose.Width = 15;
            _BtnClose.Height = 15;
            _BtnClose.Background = new SolidColorBrush(Colors.Transparent);
            _BtnClose.Click -= new RoutedEventHandler(BtnClose_Click);
            _BtnClose.Click += new RoutedEventHandler(BtnClose_Click);


            _Btn1.Width = 15;
            _Btn1.Height = 15;
            _Btn1.Background = new SolidColorBrush(Colors.Transparent);


            _Btn2.Width = 15;
            _Btn2.Height = 15;
            _Btn2.Background = new SolidColorBrush(Colors.Transparent);


            // The container, the element and the stored boundary all start at 75 by 55; that
            // stored width is what OBJ_W reports and what ChangeSize restores to.
            _Container.Width = 75;
            _Container.Height = 55;
            this.Width = _Container.Width;
            this.Height = _Container.Height;
            _BoundaryPoint.Width = _Container.Width;
            _BoundaryPoint.Height = _Container.Height;

            _ObjectType = "BookMark";

            Image bkImage = new Image();
            BitmapImage bi;
            string _uriString = "Images/bookmarkbg.png";
            bi = new BitmapImage(new Uri(_uriString, UriKind.Relative));
            bkImage.Source = bi;
            bkImage.Width = _Container.Width;
            bkImage.Height = _Container.Height;
            bkImage.Stretch = Stretch.Fill;
            ImageBrush imgBrush = new ImageBrush();
            imgBrush.ImageSource = new BitmapImage(new Uri(_uriString, UriKind.Relative));
            _LayoutRoot.Background = imgBrush;
             

            bkImage = new Image();
            _uriString = "/eBook;component/Images/close.png";
            bi = new BitmapImage(new Uri(_uriString, UriKind.Relative));
            bkImage.Source = bi;
            bkImage.Stretch = Stretch.Fill;
            _BtnClose.Content = bkImage;

            bkImage = new Image();
            _uriString = "/eBook;component/Images/ExtentToRight.png";
            bi = new BitmapImage(new Uri(_uriString, UriKind.Relative));
            bkImage.Source = bi;
            bkImage.Stretch = Stretch.Fill;
            _Btn1.Content = bkImage;

            bkImage = new Image();
            _uriString = "/eBook;component/Images/ExtendToLeft.png";
            bi = new BitmapImage(new Uri(_uriString, UriKind.Relative));
            bkImage.Source = bi;
            bkImage.Stretch = Stretch.Fill;
            _Btn2.Content = bkImage;

            

            // Must run before _Icon is sized below, since it creates _Icon when none exists yet.
            ReplaceBookmarkImage();

            _Icon.Width = 30;
            _Icon.Height = 30;
            _Icon.Stretch = Stretch.Fill;
            _Container.Children.Add(_Icon);

            _txtIndex = new TextBlock();
            _txtIndex.Width = 25;
            _txtIndex.Height = 25;
            _txtIndex.TextAlignment = TextAlignment.Center;
            _txtIndex.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            _txtIndex.FontSize = 12;
            _Container.Children.Add(_txtIndex);

            _Btn1.Click -= new RoutedEventHandler(Btn1_Click);
            _Btn1.Click += new RoutedEventHandler(Btn1_Click);

            _Btn2.Click -= new RoutedEventHandler(Btn2_Click);
            _Btn2.Click += new RoutedEventHandler(Btn2_Click);

            // Position is still null here, so neither branch applies and nothing is placed; a
            // caller must set Position and then call AdjustCoordinate again.
            AdjustCoordinate();

            this.MouseLeftButtonDown -= new MouseButtonEventHandler(OnMouseLeftButtonDown);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLeftButtonDown);

            // The extender watches this element and raises DoubleClick, which dce_DoubleClick
            // turns into ReadyToModifyComment.
            DoubleClickExtender dce = new DoubleClickExtender(this, 300);
            dce.DoubleClick += new MyEventHandler(dce_DoubleClick);
        }


        /// <summary>
        /// Places the parts for _Position "left" or "right"; any other value, including null,
        /// changes nothing. _bottomVerticalDistance is used as the horizontal gap and
        /// _topVerticalDistance as the vertical one.
        /// </summary>
        public override void AdjustCoordinate()
        {

            double _bottomVerticalDistance = 5;
            double _topVerticalDistance = 5;

            // With the 75 by 55 container and 15-pixel buttons, the three buttons sit at Left 55
            // and Top 5, 20 and 35. The label sits at Left 35, Top 15, and the icon at Left 5, Top
            // 12.5, so the content runs leftward from the button column on the right.
            if (_Position == "left")
            {
                _BtnClose.SetValue(Canvas.LeftProperty, _Container.Width - _BtnClose.Width - _bottomVerticalDistance);
                _BtnClose.SetValue(Canvas.TopProperty, 0 + _topVerticalDistance);

                _Btn1.SetValue(Canvas.LeftProperty, _Container.Width - _BtnClose.Width - _bottomVerticalDistance);
                _Btn1.SetValue(Canvas.TopProperty, _BtnClose.Height + _topVerticalDistance);

                _Btn2.SetValue(Canvas.LeftProperty, _Container.Width - _BtnClose.Width - _bottomVerticalDistance);
                _Btn2.SetValue(Canvas.TopProperty, _BtnClose.Height + _Btn1.Height + _topVerticalDistance);

                // In both layouts the container is pushed down by one button height, 15.
                _Container.SetValue(Canvas.LeftProperty, (double)0);
                _Container.SetValue(Canvas.TopProperty, _BtnClose.Height);
                _txtIndex.SetValue(Canvas.LeftProperty, _Container.Width - _BtnClose.Width - _txtIndex.Width);
                _txtIndex.SetValue(Canvas.TopProperty, _Container.Height / 2 - _txtIndex.Height / 2);


                _Icon.SetValue(Canvas.LeftProperty, _Container.Width - _BtnClose.Width - _txtIndex.Width - _Icon.Width);
                _Icon.SetValue(Canvas.TopProperty, _Container.Height / 2 - _Icon.Height / 2);


            }
            else if (_Position == "right")
            {
                // This is the mirror image: the buttons are at Left 5 on the left edge, the label
                // is at Left 15 and the icon is at Left 40 to its right.
                _BtnClose.SetValue(Canvas.LeftProperty, 0 + _bottomVerticalDistance);
                _BtnClose.SetValue(Canvas.TopProperty, 0 + _topVerticalDistance);

                _Btn1.SetValue(Canvas.LeftProperty, 0 + _bottomVerticalDistance);
                _Btn1.SetValue(Canvas.TopProperty, _BtnClose.Height + _topVerticalDistance);

                _Btn2.SetValue(Canvas.LeftProperty, 0 + _bottomVerticalDistance);
                _Btn2.SetValue(Canvas.TopProperty, _BtnClose.Height + _Btn1.Height + _topVerticalDistance);

                _Container.SetValue(Canvas.LeftProperty, (double)0);
                _Container.SetValue(Canvas.TopProperty, _BtnClose.Height);
                _txtIndex.SetValue(Canvas.LeftProperty, 0 + _BtnClose.Width);
                _txtIndex.SetValue(Canvas.TopProperty, _Container.Height / 2 - _txtIndex.Height / 2);


                _Icon.SetValue(Canvas.LeftProperty, 0 + _BtnClose.Width + _txtIndex.Width);
                _Icon.SetValue(Canvas.TopProperty, _Container.Height / 2 - _Icon.Height / 2);
            }
        }
        #endregion
         

        #region event method

        /// <summary>
        /// Btn1 requests the "right" change and Btn2 the "left" one; which of them shrinks depends
        /// on Position.
        /// </summary>
        void Btn1_Click(object sender, EventArgs e)
        {
            ChangeSize("right");
        }

        void Btn2_Click(object sender, EventArgs e)
        {
            ChangeSize("left");
        }


        /// <summary>
        /// Only _Container.Width changes, never the element's Width or _BoundaryPoint, so OBJ_W
        /// keeps the full width to restore to. A shrink makes the container 45% of OBJ_W and a
        /// restore sets it back to OBJ_W; any other Position leaves the width as it is.
        /// </summary>
        void ChangeSize(string strpress)
        {
            switch (strpress)
            {
                case "left":
                    if (_Position == "left")        //control button position
                    {
                        _Container.Width = this.OBJ_W * 0.45;
                    }
                    if (_Position == "right")        //control button position
                    {
                        _Container.Width = this.OBJ_W;
                        this.SetValue(Canvas.LeftProperty, this.OBJ_X);
                    }
                    break;
                case "right":
                    if (_Position == "left")        //control button position
                    {
                        _Container.Width = this.OBJ_W;
                    }
                    if (_Position == "right")        //control button position
                    { 
                        _Container.Width = this.OBJ_W * 0.45;
                        // Keeps the right edge fixed while shrinking: with OBJ_W 75 the container
                        // becomes 33.75 and Canvas.Left moves to OBJ_X + 41.25. The restore branch
                        // puts Canvas.Left back to OBJ_X. Both set Canvas.Left directly, so OBJ_X
                        // still holds the unshrunk position.
                        this.SetValue(Canvas.LeftProperty, this.OBJ_X + this.OBJ_W - _Container.Width);
                    }
                    break;

            }
            // Re-places the parts against the new width; for example, with Position "left" and
            // width 33.75, the buttons land at Left 13.75 and the label at -6.25.
            AdjustCoordinate();
        }
        
        /// <summary>
        /// Raises JumpPageEvent with this bookmark as sender, and does nothing when no handler is
        /// attached.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, EventArgs e)
        {
            if (JumpPageEvent != null)
            {
                JumpPageEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Invokes ReadyToModifyComment directly, so a handler must be attached before the bookmark
        /// can be double-clicked.
        /// </summary>
        private void dce_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            ReadyToModifyComment(this, EventArgs.Empty); 
        }
         
        #endregion

        #region util method

        /// <summary>
        /// Empty base fields receive defaults, which stay stored in the fields, before
        /// SaveObjectBaseInfo writes them into the element; the bookmark's own fields are added
        /// afterwards as attributes.
        /// </summary>
        public XElement SaveObject()
        {
            XElement xe = new XElement("BookMarkObject");
            _FormatterType = !string.IsNullOrEmpty(_FormatterType) ? _FormatterType : "BookMarkObject";
            // The identifier is a hash of the type name, the current time and a new Guid, so each
            // bookmark gets its own value.
            _Identifier = !string.IsNullOrEmpty(_Identifier) ? _Identifier : MD5Core.GetHashString("BookMarkObject" + DateTime.Now.ToString() + Guid.NewGuid().ToString());
            _BackColor = !string.IsNullOrEmpty(_BackColor) ? _BackColor : Colors.Black.ToString();
            _ForeColor = !string.IsNullOrEmpty(_ForeColor) ? _ForeColor : Colors.Black.ToString();
            _Name = !string.IsNullOrEmpty(_Name) ? _Name : "BookMarkObject";
            _IsSelected = !string.IsNullOrEmpty(_IsSelected) ? _IsSelected : "N";
            _Visible = !string.IsNullOrEmpty(_Visible) ? _Visible : "N";

            SaveObjectBaseInfo(xe);


            xe.Add(new XAttribute("JumpToIndex", _JumpToIndex));
            // A null Position is written as an empty string. Comment and BookmarkImagePath are
            // passed as they are, and XAttribute rejects a null value, so Comment must already be
            // set before saving, for example through JumpToIndex.
            xe.Add(new XAttribute("Position", _Position ?? string.Empty));
            xe.Add(new XAttribute("Comment", _Comment));
            xe.Add(new XAttribute("BookmarkImagePath", _bookmarkImgPath));

            return xe;
        }
         
         
         

        #region __ [ bookmark image ] __

        /// <summary>
        /// Reloads the icon from BookmarkImagePath, so it must be called after that path changes.
        /// An empty path falls back to the default image, and the default is stored in the field so
        /// that SaveObject writes a real path.
        /// </summary>
        public void ReplaceBookmarkImage()
        {
            if (_Icon == null)
            {
                _Icon = new Image();
            }

            string _uriString = !string.IsNullOrEmpty(_bookmarkImgPath) ? _bookmarkImgPath : "/eBook;component/Images/bookmark1.png"; // set default image
            if (string.IsNullOrEmpty(_bookmarkImgPath))
            {
                _bookmarkImgPath = "/eBook;component/Images/bookmark1.png"; // set default image
            }

            BitmapImage bi = new BitmapImage(new Uri(_uriString, UriKind.Relative));
            _Icon.Source = bi;

            _Icon.Stretch = System.Windows.Media.Stretch.Fill;
        }
        
        #endregion

        #endregion


    }
}
