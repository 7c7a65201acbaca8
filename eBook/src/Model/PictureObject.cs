/*
 * Wraps a WPF Image as a whiteboard object that can be loaded from XML, drawn, moved, resized,
 * rescaled and released. LoadXML fills in the file name, the embedded base64 data or a file path,
 * and DrawObject then builds the Image from whichever of these applies; the XElement constructor
 * runs the two in that order. Position and size are kept in _BoundaryPoint and copied to the
 * Image's Canvas.Left/Top and Width/Height, and the OBJ_* setters, SetSize, Resizing and MoveTo
 * raise DirtyEvent. Dragging uses a MouseDragElementBehavior that HookMouseDragBehavior attaches
 * and ReleaseMouseDragBehavior detaches, with two flags tracking the state. Release drops the
 * bitmap and the Image, after which members that use obj cannot be called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Windows.Media.Imaging;
using Microsoft.Expression.Interactivity;
using Microsoft.Expression.Interactivity.Layout;

using eBook.Utility;
using eBook.Model.Interface;
using System.Diagnostics;
using System.Xml.Linq;

namespace eBook.Model
{
    public partial class PictureObject : WhiteboardObjectBase, IDeleteable, ISyncAbleObject
    {
        /// <summary>
        /// The drag behavior used by HookMouseDragBehavior and ReleaseMouseDragBehavior. Every
        /// constructor puts a fresh MouseDragElementBehavior here, and HookMouseDragBehavior
        /// replaces it before attaching.
        /// </summary>
        protected System.Windows.Interactivity.Behavior<FrameworkElement> behavior;     

        /// <summary>
        /// The Image that shows the picture. The OBJ_* setters, SetSize, Resizing and the opacity
        /// methods all write to it, so the Image constructor or DrawObject must set it before they
        /// are used; it is null after Release.
        /// </summary>
        public System.Windows.Controls.Image obj;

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
        /// Chooses the image source in DrawObject. The exact text "Base64String" means embedded
        /// data, any other non-empty value is looked up as a resource, and an empty value falls
        /// back to _imageFilePath.
        /// </summary>
        protected string _xFileName;

        public string XFileName
        {
            get { return _xFileName; }
            set { _xFileName = value; }
        }

        /// <summary>
        /// Base64 image data from the Image attribute, decoded by DrawObject only when _xFileName
        /// is "Base64String".
        /// </summary>
        private string _base64String = null;
        /// <summary>
        /// Path from the ImageFilePath attribute, used by DrawObject only when _xFileName is empty.
        /// </summary>
        private string _imageFilePath;
        private string _xFileNameMapping;

        public string XFileNameMapping
        {
            get { return _xFileNameMapping; }
            set { _xFileNameMapping = value; }
        }

        /// <summary>
        /// Translation saved by FastSavePosition and reapplied by FastLoadPosition; it starts at
        /// (0,0), so loading before any save moves nothing.
        /// </summary>
        private Point tPostion = new Point();


        /// <summary>
        /// Position gen. and save and use.
        /// </summary>
        public void FastSavePosition()
        {
            //in mouse way transform will happend and save in render transform(TransformGroup content TranslateTransform, RotateTransform, ScaleTransform,SkewTransform)
            //in sever push way transform will happend and save in render transform(MatrixTransform content Matrix.)
            //so we need process two class type value saving
            TransformGroup transformGroup = RenderTransform as TransformGroup;
            // Only TranslateTransform children count. If the group holds several, the last one
            // wins, and rotation, scale and skew are not saved.
            if (transformGroup != null)
            {
                foreach (Transform transform in transformGroup.Children)
                {
                    if (transform is TranslateTransform)
                    {
                        TranslateTransform translateTransform = transform as TranslateTransform;
                        tPostion = new Point(translateTransform.X, translateTransform.Y);
                    }
                }
            }

            // A MatrixTransform contributes only its OffsetX and OffsetY. If RenderTransform is
            // neither type, tPostion keeps its earlier value.
            MatrixTransform trans = RenderTransform as MatrixTransform;
            if (trans != null)
            {
                tPostion = new Point(trans.Matrix.OffsetX, trans.Matrix.OffsetY);
            }
        }
        /// <summary>
        /// Position gen. and save and use.
        /// </summary>
        public void FastLoadPosition()
        {
            // Replaces any RenderTransform with a pure translation, so rotation, scale or skew
            // from a TransformGroup are dropped. For example, a saved (30, -12) yields the matrix
            // (1, 0, 0, 1, 30, -12).
            MatrixTransform transformer = new MatrixTransform();

            transformer.Matrix = new Matrix(1.0, 0.0, 0.0, 1.0, tPostion.X, tPostion.Y);
            RenderTransform = transformer;
        }

        /// <summary>
        /// Each OBJ_* setter stores the value in _BoundaryPoint, copies it to obj and raises
        /// DirtyEvent, so obj must not be null. Setting all four raises the event four times.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set
            {
                _BoundaryPoint.X = value;
                obj.SetValue(Canvas.LeftProperty, _BoundaryPoint.X);

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set
            {
                _BoundaryPoint.Y = value;
                obj.SetValue(Canvas.TopProperty, _BoundaryPoint.Y);

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }
        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set
            {
                _BoundaryPoint.Width = value;
                obj.Width = _BoundaryPoint.Width;

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set
            {
                _BoundaryPoint.Height = value;
                obj.Height = _BoundaryPoint.Height;

                if (DirtyEvent != null)
                {
                    DirtyEvent(this, EventArgs.Empty);
                }
            }
        }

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
        /// If isPictureDragObject is true, the picture object should be movable
        /// </summary>
        public bool isPictureDragObject = false;
        /// <summary>
        /// Set to false by HookMouseDragBehavior and ResotrePictureObjectPosition, and to true by
        /// ReleaseMouseDragBehavior.
        /// </summary>
        public bool alreadyDragFinish = false;
        /// <summary>
        /// Keeps HookMouseDragBehavior from attaching a second behavior; ReleaseMouseDragBehavior
        /// clears it.
        /// </summary>
        private bool isMouseDragBehaviorAttached = false;
        /// <summary>
        /// Holds the bitmap only when DrawObject built a BitmapImage itself (from base64 or from a
        /// resource URI starting with "/"), so that Release can clear its UriSource.
        /// </summary>
        private BitmapImage myBitmap = null;

        /// <summary>
        /// Constructing a PictureObject and then making it movable AFTER the WhiteboardCanavs is settle.
        /// </summary>
        public PictureObject()
        {
            // No Image is created here, so obj stays null until DrawObject runs.
            behavior = new MouseDragElementBehavior();

            // Sets FormatterType through the property, whereas the Image constructor writes the
            // _FormatterType field directly with a different value.
            FormatterType = "Dorsatro.AddIns.Whiteboard.PictureObjectFormatter";
        }

        /// <summary>
        /// Constructing a PictureObject according to the parameter provided.
        /// </summary>
        /// <param name="img">System.Windows.Controls.Image</param>
        public PictureObject(Image img)
        {
            // The given Image becomes obj and is added as a child right away. The lines after it
            // set default whiteboard properties: transparent colours, layer and order 1, visible
            // and not selected.
            obj = img;
            _FormatterType = "PictureObject";
            // The identifier hashes a new Guid, so each object gets its own value.
            _Identifier = MD5Core.GetHashString("PictureObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _ForeColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            _PixelSize = 3;
            // _Name uses DateTime.Now, so two objects created in the same second get the same
            // name; the hashed identifier above is what tells them apart.
            _Name = "PictureObject-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            this.Children.Add(obj);
            // Each handler is removed before it is added, so it cannot be subscribed twice.
            MouseEnter -= new MouseEventHandler(OnMouseEnter);
            MouseEnter += new MouseEventHandler(OnMouseEnter);
            MouseLeave -= new MouseEventHandler(OnMouseLeave);
            MouseLeave += new MouseEventHandler(OnMouseLeave);
            behavior = new MouseDragElementBehavior();
        }

        /// <summary>
        /// Constructing a PictureObject from an XElement that contains PictureObject information.
        /// </summary>
        /// <param name="el"></param>
        public PictureObject(XElement el)
        {
            // LoadXML must come first, because DrawObject picks the image source from the fields
            // that LoadXML fills.
            LoadXML(el);
            DrawObject();
            behavior = new MouseDragElementBehavior();
        }
        /// <summary>
        /// This is for the picture object that bundled with the UserControl's dragging event.
        /// When the page is in drag mode, by pressing left button dragging the object to the limited region.
        /// </summary>
        public void HookMouseDragBehavior()
        {

            try
            {
                // A fresh behavior is put in the field only when none is attached, and the flag
                // stops a second Attach to this element.
                if (!isMouseDragBehaviorAttached)
                {
                    behavior = new MouseDragElementBehavior();
                    behavior.Attach(this);                    
                    Debug.WriteLine("[eBSLW24T01]: PicObj " + Identifier + " moveable now.");                 
                }
                // This line runs only if Attach did not throw. If Attach throws, the flag stays
                // false and a later call tries again; if the behavior was already attached, the
                // call only resets alreadyDragFinish.
                isMouseDragBehaviorAttached = true;
                alreadyDragFinish = false;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers get no signal that attaching
                // failed.
                Debug.WriteLine("HookMouseDragBehavior occure exception: " + ex.Message);
                Utilities.Log(ex.Message + ex.StackTrace);
            }

        }
        /// <summary>
        /// This is for the picture object that bundled with the UserControl's dragging event.
        /// When the page is out of the drag mode, release the Behavior.
        /// </summary>
        public void ReleaseMouseDragBehavior()
        {

            try
            {
                // When a drag behavior was hooked, DragFinished is subscribed so that the field's
                // behavior is detached once a drag in progress ends.
                if (isMouseDragBehaviorAttached && behavior != null)
                {
                    MouseDragElementBehavior mouseDragElementBehavior = behavior as MouseDragElementBehavior;
                    if (mouseDragElementBehavior != null)
                    {
                        mouseDragElementBehavior.DragFinished += new MouseEventHandler(mouseDragElementBehavior_DragFinished);
                    }
                }
                // Then each behavior in the element's Interaction behavior collection is detached
                // right away.
                if (System.Windows.Interactivity.Interaction.GetBehaviors(this) != null)
                {
                    foreach (Behavior bh in System.Windows.Interactivity.Interaction.GetBehaviors(this))
                    {
                        if (bh != null)
                        {
                            bh.Detach();
                        }
                    }
                }
                // The flags change only if nothing above threw; an exception leaves them as they
                // were and is only logged.
                alreadyDragFinish = true;
                isMouseDragBehaviorAttached = false;

            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Detaches whatever behavior the field holds at the moment the drag finishes.
        /// </summary>
        private void mouseDragElementBehavior_DragFinished(object sender, MouseEventArgs e)
        {
            behavior.Detach();
        }

        public void ResotrePictureObjectPosition()
        {
            // Clearing RenderTransform drops any drag offset or FastLoadPosition matrix, so the
            // image shows at its Canvas.Left/Top again.
            this.RenderTransform = null;
            alreadyDragFinish = false;
        }
        public override void Initial()
        {
            base.Initial();
        }
        public override void ReScaling(double w, double h, double offsetX, double offsetY)
        {

            // Initial runs first, and the ratios below read _BoundaryPoint and _InitialTargetSize
            // as they stand afterwards. Each edge and size is kept as a fraction of the old target
            // size and applied to the new one: with an 800-wide target, X 400 and width 200 give
            // 0.5 and 0.25, so a new width of 1000 yields X 500 and width 250. A zero target size
            // makes the ratios infinite or NaN.
            Initial();
            //BoundaryPoint /  InitialTargetSize = persent       

            double persentW = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double persentH = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double persentX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double persentY = _BoundaryPoint.Y / _InitialTargetSize.Height;


            //                        width * persent
            double efectW = w * persentW;
            double efectH = h * persentH;
            double efectX = w * persentX;
            double efectY = h * persentY;

            // Nothing is updated when obj is null. Otherwise the new box and target size become
            // the baseline for the next call, and no DirtyEvent is raised here.
            if (obj != null)
            {
                obj.Width = efectW;
                obj.Height = efectH;
                obj.SetValue(Canvas.LeftProperty, efectX);
                obj.SetValue(Canvas.TopProperty, efectY);

                _BoundaryPoint.X = efectX;
                _BoundaryPoint.Y = efectY;
                _BoundaryPoint.Width = efectW;
                _BoundaryPoint.Height = efectH;

                _InitialTargetSize.Width = w;
                _InitialTargetSize.Height = h;

                // Fill stretches the picture to the new box even when that box changes its aspect
                // ratio.
                obj.Stretch = Stretch.Fill;
            }
        }

        public override void SetSize(Point p1, Point p2)
        {
            // Turns two drag corners into a box whose left and top are the smaller coordinates.
            // For example, p1 (100,50) and p2 (40,80) give left 40, width 60, top 50 and height
            // 30. Through the OBJ_* setters, DirtyEvent fires for each of the four values and once
            // more at the end.
            double offsetX = (p2.X - p1.X);
            double offsetY = (p2.Y - p1.Y);

            if (offsetX < 0)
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

            if (offsetY < 0)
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

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            // p1 is where the pointer started, p2 is where it is now, and originW/originH are the
            // size when the resize began. A left or top edge moves to p2 and the size shrinks by
            // the offset, while a right or bottom edge makes the size grow by it. For example, Top
            // with originH 100, p1.Y 50 and p2.Y 70 gives height 80 and top 70.
            double offsetX = (p2.X - p1.X);
            double offsetY = (p2.Y - p1.Y);
            // Any resulting width or height of 10 or less ends the call early, leaving the object
            // unchanged and raising no DirtyEvent.
            double limit = 10;
            switch (corner)
            {
                case PositionCorner.Top:
                    if (originH - offsetY <= limit) return;               
                    _BoundaryPoint.Height = originH - offsetY;
                    if (_BoundaryPoint.Height <= limit)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }

                    break;
                case PositionCorner.LeftTop:
                    // LeftTop moves both the left and top edges to p2, so width and height shrink
                    // by the two offsets.
                    if (originW - offsetX <= limit || originH - offsetY <= limit) return;              

                    _BoundaryPoint.Width = originW - offsetX;
                    _BoundaryPoint.Height = originH - offsetY;                    
                    if (_BoundaryPoint.Width <= limit || _BoundaryPoint.Height <= limit)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }

                    break;
                case PositionCorner.Left:
                    if (originW - offsetX <= limit) return;             

                    _BoundaryPoint.Width = originW - offsetX;
                    if (_BoundaryPoint.Width <= limit)
                    {
                        _BoundaryPoint.Width = obj.Width;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }

                    break;
                // LeftDown moves the left edge to p2.X and keeps the top, so the height grows by
                // offsetY.
                case PositionCorner.LeftDown:
                    if (originW - offsetX <= limit || originH + offsetY <= limit) return;

                    _BoundaryPoint.Width = originW - offsetX;
                    _BoundaryPoint.Height = originH + offsetY;                   
                    if (_BoundaryPoint.Width <= limit || _BoundaryPoint.Height <= limit)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }

                    break;
                // RightTop moves only the top edge to p2.Y, while the width grows by offsetX.
                case PositionCorner.RightTop:
                    if (originW + offsetX <= limit || originH - offsetY <= limit) return;                   

                    _BoundaryPoint.Width = originW + offsetX;
                    _BoundaryPoint.Height = originH - offsetY;
                    if (_BoundaryPoint.Width <= limit || _BoundaryPoint.Height <= limit)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                        obj.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }

                    break;
                // Right, RightDown and Bottom keep the left and top edges, so only the size
                // changes.
                case PositionCorner.Right:
                    if (originW + offsetX <= limit) return;                 

                    _BoundaryPoint.Width = originW + offsetX;
                    if (_BoundaryPoint.Width <= limit)
                    {
                        _BoundaryPoint.Width = obj.Width;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                    }
                    break;

                case PositionCorner.RightDown:
                    if (originW + offsetX <= limit || originH + offsetY <= limit) return;

                    _BoundaryPoint.Width = originW + offsetX;
                    _BoundaryPoint.Height = originH + offsetY;     
                                 
                    if (_BoundaryPoint.Width <= limit || _BoundaryPoint.Height <= limit)
                    {
                        _BoundaryPoint.Width = obj.Width;
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Width = _BoundaryPoint.Width;
                        obj.Height = _BoundaryPoint.Height;
                    }

                    break;

                case PositionCorner.Bottom:
                    if (originH + offsetY <= limit) return;                   
                    _BoundaryPoint.Height = originH + offsetY;
                    if (_BoundaryPoint.Height <= limit)
                    {
                        _BoundaryPoint.Height = obj.Height;
                    }
                    else
                    {
                        obj.Height = _BoundaryPoint.Height;
                    }

                    break;
            }
            // A corner value not handled in the switch changes nothing, but still sets Stretch and
            // raises DirtyEvent.
            obj.Stretch = Stretch.Fill;    

            if (DirtyEvent != null)
            {
                DirtyEvent(this, EventArgs.Empty);
            }
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            // XFileName is required, because .Value on a missing attribute throws a
            // NullReferenceException. The other attributes are optional and leave their fields
            // unchanged when absent.
            _xFileName = el.Attribute("XFileName").Value;
            // Only "1" means true; any other value gives false.
            if (el.Attribute("isPictureDragObject") != null)
                isPictureDragObject = el.Attribute("isPictureDragObject").Value == "1" ? true : false;
           
            if (el.Attribute("Image") != null)
            {
                _base64String = el.Attribute("Image").Value;
            }
            if (el.Attribute("ImageFilePath") != null)
            {
                _imageFilePath = el.Attribute("ImageFilePath").Value;
            }
        }

        public override void DrawObject()
        {
            // Each call creates a new Image and adds it to Children at the end. If no source
            // applies, the Image is added without one.
            obj = new Image();
            //If the file name marks embedded data, get bitmap from base64string            
            if (_xFileName == "Base64String")
            {
                // ProjectImage.DeserializeImage turns the base64 text into the bitmap that is kept
                // in myBitmap.
                ProjectImage projectInfo = new ProjectImage();
                myBitmap = projectInfo.DeserializeImage(_base64String);
                obj.Source = myBitmap; 
            }
            else if (_xFileName != "")
            {
                string imageIdInResource = Config.GetResourceURI(_xFileName).ToString();   


                // A URI starting with "/" is loaded as a relative BitmapImage and kept in
                // myBitmap. Any other URI goes through ImageSourceConverter and is not kept, so
                // for it Release only nulls the Image's Source.
                if (imageIdInResource.Substring(0, 1) == "/")
                {
                    myBitmap = new BitmapImage(new Uri(imageIdInResource, UriKind.Relative));
                    obj.Source = myBitmap;
                }
                else
                {
                    obj.Source = new ImageSourceConverter().ConvertFromString(imageIdInResource) as ImageSource;
                }

            }
            // A picture the reader put on the page: PictureObjectV2 saves it with an empty file
            // name and its file's path, read as PictureObjectV2 reads it.
            else if (!String.IsNullOrEmpty(_imageFilePath))
            {
                obj.Source = new ImageSourceConverter().ConvertFromString(IO.TryToGetAbsluteUriString(_imageFilePath)) as ImageSource;
            }
            this.Children.Add(obj);
        }


        #region Hover Effect

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {

            // The highlight on enter happens only when GetPriorityEvent has a subscriber, which is
            // then raised. Leaving always restores full opacity.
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
        public override void SetBackgroundColor(bool isShow)
        {
            // Hover dims to 0.8 only when at least one of the size, move, erase or change flags is
            // set. Passing false sets 1, which also undoes the 0.5 from SwitchSelectedStyle,
            // because both write obj.Opacity.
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
        #endregion
        public override void MoveTo(double x, double y)
        {
            // Goes through the OBJ_X and OBJ_Y setters, so obj moves and DirtyEvent fires twice.
            OBJ_X = x;
            OBJ_Y = y;
        }

        public WhiteboardObjectBase GetUnion(Rect r)
        {
            // Returns this object when its bounding box overlaps r, and null otherwise. An empty r
            // gives an empty intersection and therefore null.
            Rect tRect;
            tRect = new Rect();
            tRect.Width = _BoundaryPoint.Width;
            tRect.Height = _BoundaryPoint.Height;
            tRect.X = _BoundaryPoint.X;
            tRect.Y = _BoundaryPoint.Y;
            tRect.Intersect(r);
            if (!tRect.IsEmpty)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// If it is selected, the color of the object will be changed.
        /// </summary>
        /// <param name="isSelected"></param>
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
        public override void Release()
        {
            // Drops the bitmap, removes the Image from Children and nulls both. The null checks
            // make a second call do nothing, but afterwards the OBJ_* setters and other users of
            // obj throw until DrawObject runs again.
            if (myBitmap != null)
            {
                myBitmap.UriSource = null;
                myBitmap = null;
            }

            if (obj != null)
            {
                this.Children.Remove(obj);
                obj.Source = null;
                obj = null;
            }
        }

        #region ISyncAbleObject成员

        public void sendBookSyncMessage(string params3)
        {
            // Sends "Page,Identifier,params3". For example, page 3, identifier abc and params3
            // SCROLLTO give "3,abc,SCROLLTO".
            PlayFunction.PlayController.AriseBookSyncMessage(this.Page + "," + this.Identifier + "," + params3);
        }

        public void startSync(string params3)
        {
            if (params3.IndexOf("SCROLLTO") == -1)
            {
                return;
            }
            else if (params3.IndexOf("VERIFY") == -1)
            {
                return;
            }
        }

        #endregion

        public string getIdentifier()
        {
            // Returns the same value as the Identifier property.
            return this.Identifier;
        }
    }
}
