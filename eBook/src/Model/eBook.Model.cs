/*
 * Provides the shared base for canvas-hosted whiteboard objects. It reads common geometry, colour
 * and ordering attributes from an XML element, writes the same attributes back, and copies them
 * onto another instance. Instances are ordered by either z-index or order index. It also plays
 * animation lists through ViewAnimation and can undo them. The first play records the object's
 * canvas position, and stopAnimation later restores that position along with the Alpha opacity.
 * baseLoadXML fills BoundaryPoint and InitialTargetSize, and both the animation methods and
 * GetParentSize depend on those values.
 */
using System;
using System.Collections.Generic;
using System.Windows; 
using System.Windows.Controls; 
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook;
using eBook.Model;
using eBook.Utility;

namespace eBook.Model { 
	/// <summary>
	/// 基礎 物件
	/// </summary>
	public abstract class WhiteboardObjectBase : Canvas, IComparable
	{
		#region fields

		/// <summary>
		/// Starts at 10. CompareTo orders by this value when CompareField is 1 or any value other
		/// than 2.
		/// </summary>
		protected int _zIndex = 10;
		public bool _isDirty = false;
		#region 添增欄位GetPriorityEvent來決定這個物件的優先級
		public EventHandler GetPriorityEvent;
		#endregion
		public EventHandler DirtyEvent;	
		protected string _FormatterType;
		protected string _Identifier;
		protected string _BackColor;
		/// <summary>
		/// Set from the four BoundaryPoint.Bounds attributes. Its X and Y become the origin of the
		/// frame that the animation methods pass to ViewAnimation.
		/// </summary>
		protected Rect _BoundaryPoint;
		protected string _ForeColor;
		/// <summary>
		/// Only Width and Height are read from XML, so X and Y stay 0. The animation methods
		/// truncate both sizes to int, and GetParentSize replaces a NaN width or height with a
		/// default.
		/// </summary>
		protected Rect _InitialTargetSize;
		public string _Name;
		protected double _PixelSize;
		protected Point _Scale;
		protected string _IsSelected;
		protected int _LayerIndex;
		protected int _OrderIndex;
		protected string _Visible;
        private Image _backgroundImage = null;
        /// <summary>
        /// The opacity that stopAnimation restores. The "Alpha" attribute sets it and also
        /// overrides Opacity, while SetOpacity leaves it unchanged.
        /// </summary>
        public double Alpha = 1;
        private int page = 0;
        /// <summary>
        /// The animation methods set this only to "Origin", and stopAnimating clears the render
        /// transform only in that case. Nothing in this class sets it back to empty, so once an
        /// animation list sets it, it also applies to later plays.
        /// </summary>
        public string completedState = "";
		protected bool _IsUserDrawing = false;
		/// <summary>
		/// Together with the next three fields, filled by GetParentSize from the parent's bounds,
		/// or from the motherboard size when there is no parent.
		/// </summary>
		public double _ParentWidth;
        public double _ParentHeight;
		protected double _ParentX;
		protected double _ParentY;
		/// <summary>
		/// Selects the CompareTo key: 2 means OrderIndex, and any other value means the z-index.
		/// </summary>
		protected int _CompareField = 1;
		protected double Clicked_X;
		protected double Clicked_Y;
		protected string _sliceType;
		protected XElement _element;
		protected string _backgroundXFileName;
		protected bool _IsSizeable = false;
		protected bool _IsMoveable = false;
		protected bool _IsEraseable = false;
		protected bool _IsChangeable = false;
        protected Color _BackupgroundColorWhenEnter = Colors.Yellow;
             
        /// <summary>
        /// A copy of the boundary taken at load time. The background image is positioned and sized
        /// from it.
        /// </summary>
        public  Rect bound2;     
        /// <summary>
        /// animation stays true until stopAnimation runs. animating is also cleared by
        /// stopAnimating, so the pair separates "finished playing" from "reset".
        /// </summary>
        public bool animation = false;
        public bool animating = false;
        public ViewAnimation viewAnimation = null;

		#endregion

		#region properties

		/// <summary>
		/// 格式
		/// </summary>
		public string FormatterType
		{
			get { return _FormatterType; }
			set { _FormatterType = value; }
		}

		/// <summary>
		/// 物件編號
		/// </summary>
		public string Identifier
		{
			get { return _Identifier; }
			set { _Identifier = value; }
		}
			
		/// <summary>
		/// 背景色
		/// </summary>
		public string BackColor
		{
			get { return _BackColor; }
			set { _BackColor = value; }
		}

		/// <summary>
		/// 外框
		/// </summary>
		public Rect BoundaryPoint
		{
			get { return _BoundaryPoint; }
			set { _BoundaryPoint = value; }
		}

		/// <summary>
		/// 前景色
		/// </summary>
		public string ForeColor
		{
			get { return _ForeColor; }
			set { _ForeColor = value; }
		}

		/// <summary>
		/// 大小
		/// </summary>
		public Rect InitialTargetSize
		{
			get { return _InitialTargetSize; }
			set { _InitialTargetSize = value; }
		}

		/// <summary>
		/// 物件名稱
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// 象素大小
		/// </summary>
		public double PixelSize
		{
			get { return _PixelSize; }
			set { _PixelSize = value; }
		}

		/// <summary>
		/// 縮放
		/// </summary>
		public Point Scale
		{
			get { return _Scale; }
			set { _Scale = value; }
		}

		/// <summary>
		/// 是否選擇
		/// </summary>
		public string IsSelected
		{
			get { return _IsSelected; }
			set { _IsSelected = value; }
		}

		/// <summary>
		/// 圖層
		/// </summary>
		public int LayerIndex
		{
			get { return _LayerIndex; }
			set { _LayerIndex = value; }
		}

		/// <summary>
		/// 順序
		/// </summary>
		public int OrderIndex
		{
			get { return _OrderIndex; }
			set { _OrderIndex = value; }
		}


		/// <summary>
		/// 是否可見
		/// </summary>
		public string Visible
		{
			get { return _Visible; }
			set { _Visible = value; }
		}

		/// <summary>
		/// 深度
		/// </summary>
		public virtual int Z_Index
		{
			get { return _zIndex; }
			set { _zIndex = value; }
		}

		/// <summary>
		/// 物件目前的 X 座標
		/// </summary>
		public virtual double OBJ_X { get; set; }

		/// <summary>
		/// 物件目前的 Y 座標
		/// </summary>
		public virtual double OBJ_Y { get; set; }

		/// <summary>
		/// 物件目前的 Width 值
		/// </summary>
		public virtual double OBJ_W { get; set; }

		/// <summary>
		/// 物件目前的 Height 值
		/// </summary>
		public virtual double OBJ_H { get; set; }

		/// <summary>
		/// 滑鼠按鍵時的 X 座標
		/// </summary>
		public virtual double ClickedX { get; set; }

		/// <summary>
		/// 滑鼠按鍵時的 Y 座標
		/// </summary>
		public virtual double ClickedY { get; set; }

		/// <summary>
		/// 操作區塊類型
		/// </summary>
		public string ProcedureSliceType { get { return _sliceType; } set { _sliceType = value; } }

        public bool IsSizeable { get { return _IsSizeable; } set { _IsSizeable = value; } }

        public bool IsMoveable { get { return _IsMoveable; } set { _IsMoveable = value; } }

        public bool IsEraseable { get { return _IsEraseable; } set { _IsEraseable = value; } }

        public bool IsChangeable { get { return _IsChangeable; } set { _IsChangeable = value; } }
		/// <summary>
		/// Setting this copies the same value into all four capability flags. Setting it to false
		/// therefore also clears any flag that was turned on individually before; flags set after
		/// it keep their own values.
		/// </summary>
		public bool IsUserDrawing
		{
			get { return _IsUserDrawing; }
			set 
			{
				_IsUserDrawing = value;
				if (value)
				{
					_IsSizeable = true;
					_IsChangeable = true;
					_IsEraseable = true;
					_IsMoveable = true;
				}
				else
				{
					_IsSizeable = false;
					_IsChangeable = false;
					_IsEraseable = false;
					_IsMoveable = false;
				}
			}
		}

        public Color BackupgroundColorWhenEnter { get { return _BackupgroundColorWhenEnter; } set { _BackupgroundColorWhenEnter = value; } }
		/// <summary>
		/// Uses the same key values as _CompareField: 2 for OrderIndex, anything else for the
		/// z-index.
		/// </summary>
		public int CompareField
		{
			get { return _CompareField; }
			set { _CompareField = value; }
		}

		/// <summary>
		/// 是否重置為原本狀態
		/// </summary>
		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

        public int  Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// Read-only. It returns the element last passed to baseLoadXML, or null if that method has
        /// not run.
        /// </summary>
        public XElement Element
        {
            get { return _element; }
        }

        public string BackgroundXFileName
        {
            get { return _backgroundXFileName; }
            set { _backgroundXFileName = value; }
        }
		#endregion

		#region functions

		/// <summary>
		/// 初始化
		/// </summary>
		public virtual void Initial()
		{
			// Initial only refreshes the cached parent geometry. An override that does not call
			// the base skips that refresh.
			GetParentSize();
		}

        void MouseLeftButton_Up(object sender, MouseButtonEventArgs e)
        {
        }

        void Mouse_Move(object sender, MouseEventArgs e)
        {
        }

        void MouseLeftButton_Down(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
		/// 設定大小
		/// </summary>
		public virtual void SetSize(Point p1, Point p2)
		{
		}

		/// <summary>
		/// 重置尺寸
		/// </summary>
		/// <param name="parentW"></param>
		/// <param name="parentH"></param>
		public virtual void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
		{
        }

        public virtual void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
        }

		/// <summary>
		/// Each parent type is checked by its own if rather than else-if. A parent of any type
		/// other than the three listed leaves the previous _Parent values as they were. Only a
		/// missing parent falls back to origin (0,0) with the motherboard width and height.
		/// </summary>
		public void GetParentSize()
		{
			if (this.Parent != null)
			{
				if (this.Parent is ImageSection)
				{
					this._ParentX = ((((ImageSection)this.Parent)).InitialBoundaryPoint).X;
					this._ParentY = ((((ImageSection)this.Parent)).InitialBoundaryPoint).Y;
					this._ParentWidth = ((((ImageSection)this.Parent)).InitialBoundaryPoint).Width;
					this._ParentHeight = ((((ImageSection)this.Parent)).InitialBoundaryPoint).Height;
				}
				if (this.Parent is LightableKeyboardSection)
				{
					this._ParentX = ((((LightableKeyboardSection)this.Parent)).InitialBoundaryPoint).X;
					this._ParentY = ((((LightableKeyboardSection)this.Parent)).InitialBoundaryPoint).Y;
					this._ParentWidth = ((((LightableKeyboardSection)this.Parent)).InitialBoundaryPoint).Width;
					this._ParentHeight = ((((LightableKeyboardSection)this.Parent)).InitialBoundaryPoint).Height;
				}
				if (this.Parent is DefaultMotherboard)
				{
					this._ParentX = ((((DefaultMotherboard)this.Parent).Bounds.X));
                    this._ParentY = ((((DefaultMotherboard)this.Parent).Bounds.Y));
					this._ParentWidth = ((((DefaultMotherboard)this.Parent).Bounds.Width));
					this._ParentHeight = ((((DefaultMotherboard)this.Parent).Bounds.Height));
				}
			}
			else
			{
				this._ParentX = 0;
				this._ParentY = 0;
				this._ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
				this._ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
			}

			//宣告初值
			if (Double.IsNaN(_InitialTargetSize.Width)) this._InitialTargetSize.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
			// Only NaN is replaced, so a width of 0 is kept. When NaN, the width falls back to the
			// play control width and the height to the top toolbar height.
			if (Double.IsNaN(_InitialTargetSize.Height)) this._InitialTargetSize.Height = PlayFunction.PlayControlProperty.TopToolbarHeight;
		}

		/// <summary>
		/// The four BoundaryPoint attributes and the two InitialTargetSize attributes are required:
		/// reading .Value on a missing one throws, and unparsable text throws from double.Parse.
		/// Every other attribute is optional and, when absent, leaves the field's current value
		/// unchanged.
		/// </summary>
		protected void baseLoadXML(XElement el)
		{
            this._element = el; 
            this._Name = Utility.Data.GetSpecifiedXMLnodeValue(el, "Name");
			this._FormatterType = Utility.Data.GetSpecifiedXMLnodeValue(el, "FormatterType");
			this._Identifier = Utility.Data.GetSpecifiedXMLnodeValue(el, "Identifier");
			if (el.Attribute("BackColor") != null ) this._BackColor = el.Attribute("BackColor").Value;

			Rect rBoundaryPoint = new Rect();
			// All numbers are parsed with PlayFunction.CurrentCultureInfo, so the decimal
			// separator expected in the XML follows that culture.
			rBoundaryPoint.X = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);
			rBoundaryPoint.Y = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);
			rBoundaryPoint.Width = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);
			rBoundaryPoint.Height = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);
            this._BoundaryPoint = rBoundaryPoint;
            // BoundaryPoint and bound2 both receive the same Rect value. Because Rect is a struct,
            // later changes to one do not affect the other.
            this.bound2 = rBoundaryPoint;

			if (el.Attribute("ForeColor") != null ) this._ForeColor = el.Attribute("ForeColor").Value;
			
			Rect rInitialTargetSize = new Rect();
			rInitialTargetSize.Width = double.Parse(el.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo);
			rInitialTargetSize.Height = double.Parse(el.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo);
			this._InitialTargetSize = rInitialTargetSize;

			if (el.Attribute("PixelSize") != null ) this._PixelSize = double.Parse(el.Attribute("PixelSize").Value, PlayFunction.CurrentCultureInfo);

			// An axis with no attribute stays 0, not 1. For example, an element with only
			// Scale.X="2" yields a Scale of (2, 0).
			Point pScale = new Point();
			if (el.Attribute("Scale.X") != null ) pScale.X = double.Parse(el.Attribute("Scale.X").Value, PlayFunction.CurrentCultureInfo);
			if (el.Attribute("Scale.Y") != null ) pScale.Y = double.Parse(el.Attribute("Scale.Y").Value, PlayFunction.CurrentCultureInfo);
			this._Scale = pScale;

			if (el.Attribute("IsSelected") != null ) this._IsSelected = el.Attribute("IsSelected").Value;
			// LayerIndex and OrderIndex go through int.Parse, so a value such as "1.5" throws a
			// FormatException.
			if (el.Attribute("LayerIndex") != null ) this._LayerIndex = int.Parse(el.Attribute("LayerIndex").Value, PlayFunction.CurrentCultureInfo);
			if (el.Attribute("OrderIndex") != null) this._OrderIndex = int.Parse(el.Attribute("OrderIndex").Value, PlayFunction.CurrentCultureInfo);
			if (el.Attribute("Visible") != null) this._Visible = el.Attribute("Visible").Value;
            // Order matters here: Opacity is applied first, then Alpha overwrites it. With
            // Opacity="0.5" and Alpha="0.8", the result is Opacity 0.8, and stopAnimation also
            // returns to 0.8. With only Opacity="0.5", Alpha stays 1, so stopAnimation later sets
            // the opacity to 1.
            if (el.Attribute("Opacity") != null) this.Opacity = Double.Parse(el.Attribute("Opacity").Value, PlayFunction.CurrentCultureInfo);

            if (el.Attribute("Alpha") != null)
            {
                this.Alpha = Double.Parse(el.Attribute("Alpha").Value, PlayFunction.CurrentCultureInfo);
                this.Opacity = Alpha;
            }

            // An empty attribute value is treated the same as a missing one, and no image is
            // created.
            if (el.Attribute("BackgroundXFileName") != null && !String.IsNullOrEmpty(el.Attribute("BackgroundXFileName").Value))
            {
                this._backgroundImage = new Image();
                this._backgroundXFileName = el.Attribute("BackgroundXFileName").Value;
                BitmapImage bitmapimagetmp = null;
                string backgroundimagepath = Utility.Config.GetResourceURI(_backgroundXFileName).ToString();
                // A resolved path starting with "/" is loaded as a relative URI. Any other path is
                // passed to the Uri constructor as an absolute URI.
                if (backgroundimagepath.Substring(0, 1) == "/")
                {
                    bitmapimagetmp = new BitmapImage(new Uri(backgroundimagepath, UriKind.Relative));
                    this._backgroundImage.Source = bitmapimagetmp;
                }
                else
                {
                    this._backgroundImage.Source = new BitmapImage(new Uri(backgroundimagepath));
                }
                // Canvas.SetLeft and SetTop position the image inside this canvas. With a bound2
                // of (100, 50, 200, 80), the image sits 100 right and 50 down from this canvas's
                // own origin and is 200 by 80.
                Canvas.SetLeft(this._backgroundImage, this.bound2.X);
                Canvas.SetTop(this._backgroundImage, this.bound2.Y);
                this._backgroundImage.Width = this.bound2.Width;
                this._backgroundImage.Height = this.bound2.Height;

                // The image is appended after any existing children. At equal ZIndex, that draws
                // it above them.
                this.Children.Add(this._backgroundImage);
            }
		}

		/// <summary>
		/// The base implementation does nothing. The shared attribute parsing lives in baseLoadXML.
		/// </summary>
		public virtual void LoadXML(XElement el)
		{
		}
		  

		public virtual void DrawObject()
		{
		}

		public virtual void SetBackgroundColor(bool isShow)
		{
		}

		public virtual void SetBorderWidth(double borderWidth)
		{
		}

		public virtual void SetBorderStyle(string borderStyle)
		{
		}

		public virtual void SetBorderColor(SolidColorBrush borderColor)
		{
		}

        public virtual void ShowHand(bool canShow)
        { 
        }
        public virtual void ShowTick(bool canShow)
        {
        }
        public virtual void ShowSequency(bool canShow)
        {
        }
        public virtual void ShowAnswerError(bool canShow)
        {
        }
        public virtual void ShowCorrectBorder()
        {
        }


		#region Interface IComparable

		/// <summary>
		/// 設定比較欄位
		/// </summary>
		/// <param name="value"></param>
		public void SetCompareField(int value)
		{
			_CompareField = value;
		}

		/// <summary>
		/// Only this instance's _CompareField picks the key; the other object's setting is ignored.
		/// For example, with key 2, OrderIndex 3 against 5 returns a negative value. A null or
		/// non-WhiteboardObjectBase argument throws an ArgumentException.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			WhiteboardObjectBase CompareObj = obj as WhiteboardObjectBase;
			if (CompareObj != null)
			{
				switch (_CompareField)
				{
					case 1:
						return _zIndex.CompareTo(CompareObj._zIndex);
					case 2:
						return _OrderIndex.CompareTo(CompareObj._OrderIndex);
					default:
						return _zIndex.CompareTo(CompareObj._zIndex);
				}
			}
			else
			{
				throw new ArgumentException("Object is not a WhiteboardObjectBase");
			}
		}


		#endregion

		/// <summary>
		/// 儲存物件基本資訊
		/// </summary>
		/// <param name="xElement"></param>
		public void SaveObjectBaseInfo(XElement xElement)
		{
			// Writes the same attribute names that baseLoadXML reads, so the output can be loaded
			// again. FormatterType, Identifier and Name are always written, and XAttribute throws
			// ArgumentNullException for a null value, so those three must be set before saving.
			xElement.Add(new XAttribute("FormatterType", this._FormatterType));
			xElement.Add(new XAttribute("Identifier", this._Identifier));
			if (this._BackColor != null) xElement.Add(new XAttribute("BackColor", this._BackColor));

			#region BoundaryPoint

			xElement.Add(new XAttribute("BoundaryPoint.Bounds.Location.X", this._BoundaryPoint.X));
			xElement.Add(new XAttribute("BoundaryPoint.Bounds.Location.Y", this._BoundaryPoint.Y));
			xElement.Add(new XAttribute("BoundaryPoint.Bounds.Size.Width", this._BoundaryPoint.Width));
			xElement.Add(new XAttribute("BoundaryPoint.Bounds.Size.Height", this._BoundaryPoint.Height));

			#endregion

			if (this._ForeColor != null) xElement.Add(new XAttribute("ForeColor", this._ForeColor));

			#region InitialTargetSize

			xElement.Add(new XAttribute("InitialTargetSize.Width", _InitialTargetSize.Width));
			xElement.Add(new XAttribute("InitialTargetSize.Height", _InitialTargetSize.Height));

			#endregion

			xElement.Add(new XAttribute("Name", this._Name));
			xElement.Add(new XAttribute("PixelSize", this._PixelSize));

			#region Scale

			xElement.Add(new XAttribute("Scale.X", this._Scale.X));
			xElement.Add(new XAttribute("Scale.Y", this._Scale.Y));

			#endregion

			// IsSelected, Visible, BackColor and ForeColor are written only when non-null. This
			// matches the optional reads in baseLoadXML.
			if (this._IsSelected != null) xElement.Add(new XAttribute("IsSelected", this._IsSelected));
			xElement.Add(new XAttribute("LayerIndex", this._LayerIndex));
			xElement.Add(new XAttribute("OrderIndex", this._OrderIndex));
			if (this._Visible != null) xElement.Add(new XAttribute("Visible", this._Visible));
			// The current Opacity is saved, which may differ from Alpha while an animation or
			// SetOpacity has changed it.
			xElement.Add(new XAttribute("Opacity", this.Opacity));

		}
		/// <summary>
		/// Copies the shared fields onto an existing instance, which must not be null. Page, Alpha,
		/// Opacity, the XML element and the background image are not copied.
		/// </summary>
		protected void CloneProperties(WhiteboardObjectBase whiteboardObjectBase)
        {
            whiteboardObjectBase.FormatterType = this._FormatterType;
            whiteboardObjectBase.Identifier = this._Identifier;
            whiteboardObjectBase.BackColor = this._BackColor;
            whiteboardObjectBase.BoundaryPoint = this._BoundaryPoint;
            whiteboardObjectBase.ForeColor = this._ForeColor;
            whiteboardObjectBase.InitialTargetSize = this._InitialTargetSize;
            whiteboardObjectBase.Name = this._Name;
            whiteboardObjectBase.PixelSize = this._PixelSize;
            whiteboardObjectBase.Scale = this._Scale;
            whiteboardObjectBase.IsSelected = this._IsSelected;
            whiteboardObjectBase.LayerIndex = this._LayerIndex;
            whiteboardObjectBase.OrderIndex = this._OrderIndex;
            whiteboardObjectBase.Visible = this._Visible;

            // Goes through the virtual Z_Index setter, so a subclass override of that property
            // runs on the target.
            whiteboardObjectBase.Z_Index = this._zIndex;

            whiteboardObjectBase.OBJ_X = this.OBJ_X;
            whiteboardObjectBase.OBJ_Y = this.OBJ_Y;
            whiteboardObjectBase.OBJ_W = this.OBJ_W;
            whiteboardObjectBase.OBJ_H = this.OBJ_H;

            whiteboardObjectBase.ClickedX = this.Clicked_X;
            whiteboardObjectBase.ClickedY = this.Clicked_Y;

            whiteboardObjectBase.ProcedureSliceType = this._sliceType;

            whiteboardObjectBase.IsSizeable = this._IsSizeable;
            whiteboardObjectBase.IsMoveable = this._IsMoveable;
            whiteboardObjectBase.IsEraseable = this._IsEraseable;
            whiteboardObjectBase.IsChangeable = this._IsChangeable;
            // Assigned through the field so the four capability flags copied above are kept as
            // they are.
            whiteboardObjectBase._IsUserDrawing = this._IsUserDrawing;
            // Copied so the clone sorts by the same key as the source.
            whiteboardObjectBase._CompareField = this._CompareField;
            whiteboardObjectBase._BackupgroundColorWhenEnter = this._BackupgroundColorWhenEnter;

		}

		#endregion
		 

        public virtual  void MoveTo(double x, double y)
        { 
        }

        /// <summary>
        /// Changes only Opacity. Alpha is untouched, so a later stopAnimation reverts to the Alpha
        /// value.
        /// </summary>
        public virtual void SetOpacity(double value)
        {
            this.Opacity = value;
        }

        public bool animationable()
        { 
            return animation;            
        }

        /// <summary>
        /// Fully resets an animated object. It clears the transform and both flags, restores
        /// Opacity from Alpha, and stops the stored storyboard if there is one. It then moves the
        /// object back to the position captured at the first play; -1 means no position was
        /// captured. preLeft and preTop are not reset, so that first position remains the restore
        /// point for later plays.
        /// </summary>
        public void stopAnimation()
        {
            this.RenderTransform = null;
            this.animating = false;
            this.animation = false;
            this.Opacity = this.Alpha;
            if (this.viewAnimation != null)
                this.viewAnimation.stopStroyborad();
            if (this.preLeft != -1)
                Canvas.SetLeft(this, this.preLeft);
            if (this.preTop != -1)
                Canvas.SetTop(this, this.preTop);
        }

        /// <summary>
        /// Unlike stopAnimation, this keeps the object's final animated transform unless
        /// completedState is "Origin". It also leaves the animation flag and position untouched.
        /// </summary>
        public void stopAnimating()
        {
            if (this.completedState == "Origin")
            {
                this.RenderTransform = null;
            }
            this.animating = false;
        }

        public bool isAnimating()
        { 
            return animating;
        }

        /// <summary>
        /// -1 marks "not captured yet". The first play records the canvas position, which
        /// Canvas.GetLeft and GetTop return as NaN when never set.
        /// </summary>
        public double preLeft = -1;
        public double preTop = -1;

        /// <summary>
        /// Plays the whole list. The frame is the boundary origin combined with the truncated
        /// initial size: a BoundaryPoint at (40, 60) with an InitialTargetSize of 120.7 by 80.4
        /// gives Rect(40, 60, 120, 80). The ViewAnimation is kept in viewAnimation so stopAnimation
        /// can stop its storyboard.
        /// </summary>
        public void playAnimationWithAnimationList(Object.Animation.AnimationList animationList)
        {
            if (this.preLeft == -1)
                this.preLeft = Canvas.GetLeft(this);

            if (this.preTop == -1)
                this.preTop = Canvas.GetTop(this);

            List<object> aS = animationList.animationArray;
            if (animationList.attributes.ContainsKey("CompletedState") &&
                animationList.attributes["CompletedState"].ToString() == "Origin")
            {

                this.completedState = animationList.attributes["CompletedState"].ToString();
            }

            this.animating = true;
            this.animation = true;
            int w = (int) this._InitialTargetSize.Width;
            int h = (int) this._InitialTargetSize.Height;
            Rect vf = new Rect(this._BoundaryPoint.X, this._BoundaryPoint.Y, w, h);

            this.viewAnimation = new ViewAnimation(vf, 1);
            // Repeat is parsed with int.Parse, so a non-integer value throws a FormatException.
            // Without the key, 0 is passed.
            if (animationList.attributes.ContainsKey("Repeat"))
                this.viewAnimation.animation(this, aS, int.Parse (animationList.attributes["Repeat"].ToString()), 0, vf, false);
            else
                this.viewAnimation.animation(this, aS, 0, 0, vf, false);
        }

        /// <summary>
        /// Applies only the last animation entry, passing true as the final argument instead of
        /// false. The ViewAnimation here is a local and is not stored, so stopAnimation stops
        /// whichever instance a previous full play stored, not this one.
        /// </summary>
        public void playAnimationWithAnimationListImmediateToFinal(Object.Animation.AnimationList animationList)
        {
            if (this.preLeft == -1)
                this.preLeft = Canvas.GetLeft(this);

            if (this.preTop == -1)
                this.preTop = Canvas.GetTop(this);

            List<object> aS = new List<object>();
            // An empty animationArray makes the index -1, and List indexing then throws an
            // ArgumentOutOfRangeException.
            aS.Add( animationList.animationArray[animationList.animationArray.Count -1]);
            if (animationList.attributes.ContainsKey("CompletedState") &&
                animationList.attributes["CompletedState"].ToString() == "Origin")
            {

                this.completedState = animationList.attributes["CompletedState"].ToString();
            }

            this.animating = true;
            this.animation = true;

            // The same truncated frame as the full play is used, so both paths animate within
            // identical bounds.
            int w = (int) this._InitialTargetSize.Width;
            int h = (int) this._InitialTargetSize.Height;
            Rect vf = new Rect(this._BoundaryPoint.X, this._BoundaryPoint.Y, w, h);

            ViewAnimation viewAnimationImmeidateToFinal = new ViewAnimation(vf, 1);
            if (animationList.attributes.ContainsKey("Repeat"))
                viewAnimationImmeidateToFinal.animation(this, aS, int.Parse (animationList.attributes["Repeat"].ToString()), 0, vf, true);
            else
                viewAnimationImmeidateToFinal.animation(this, aS, 0, 0, vf, true);
        }

		// executable when release all resources
		public virtual void Release()
		{
		}
	}
}
