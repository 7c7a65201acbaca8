/*
 * WhiteboardObjectBase is an abstract WPF Canvas that holds the state shared by all whiteboard
 * objects: colors, bounds, scale, layer and order, editing permission flags, and position values.
 * baseLoadXML reads this state from the XML attributes that SaveObjectBaseInfo writes, using the
 * same attribute names. CloneProperties copies the same state onto another instance. GetParentSize
 * fills the parent position and size from the kind of container the object sits in, or from
 * PlayControlProperty values when it has no parent. CompareTo sorts objects by z-index or order
 * index, depending on _CompareField, and most other virtual methods are empty hooks for
 * subclasses.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Utility;

namespace eBook.Model
{
    /// <summary>
    /// 電子繪圖板基底物件， 換言之，繪圖板上的物件都是由此決定
    ///分別繼承canvas及可做排序的類別
    /// </summary>
    public abstract class WhiteboardObjectBase : Canvas, IComparable
    {
        #region Field(Properties)

        public EventHandler GetPriorityEvent;
        public EventHandler DirtyEvent;


        /// <summary>
        /// 物件的類型 ，如射線，線段，橢圓等等
        /// </summary>
        protected String _FormatterType;

        /// <summary>
        /// 物件的identifier
        /// </summary>
        protected String _Identifier;

        /// <summary>
        /// 物件的背景色(HASH表示)，通常用於Polygon的填色
        /// </summary>
        protected String _BackColor;

        /// <summary>
        /// 物件的邊界範圍
        /// </summary>
        protected Rect _BoundaryPoint;

        /// <summary>
        /// 物件的前景色(HASH表示)，通常用於Polygon的填色
        /// </summary>
        protected String _ForeColor;

        /// <summary>
        /// 初始化的大小
        /// </summary>
        protected Rect _InitialTargetSize;

        /// <summary>
        /// 物件型別
        /// </summary>
        protected String _Name;

        /// <summary>
        /// 繪圖時游標的Size
        /// </summary>
        protected double _PixelSize;

        /// <summary>
        /// 物件的放大比例
        /// </summary>
        protected Point _Scale;

        /// <summary>
        /// 是否選擇該物件
        /// </summary>
        protected String _IsSelected;

        /// <summary>
        /// 物件所在的層數
        /// </summary>
        protected int _LayerIndex;

        /// <summary>
        /// 物件所在層的顯示的先後順序
        /// </summary>
        protected int _OrderIndex;

        /// <summary>
        /// 物件是否顯示
        /// </summary>
        protected String _Visible;

        /// <summary>
        /// _ParentX, _ParentY, _ParentWidth and _ParentHeight are filled only by GetParentSize.
        /// They keep their previous values, zero at first, when the parent is not one of the three
        /// container types it checks.
        /// </summary>
        protected double _ParentWidth;

        protected double _ParentHeight;

        protected double _ParentX;

        protected double _ParentY;

        /// <summary>
        /// Protected click coordinates, separate from the ClickedX and ClickedY properties.
        /// CloneProperties copies these fields into the target's ClickedX and ClickedY properties.
        /// </summary>
        protected double Clicked_X;
        protected double Clicked_Y;
        /// <summary>
        /// 目前切片所屬的類型
        /// </summary>
        protected string _sliceType;
        /// <summary>
        /// baseLoadXML sets this to the same rectangle as _BoundaryPoint. CloneProperties does not
        /// copy it, so a clone keeps its own value.
        /// </summary>
        public Rect bound2;
        /// <summary>
        /// 是否為使用者繪製
        /// </summary>
        protected bool _IsUserDrawing = false;
        /// <summary>
        /// Chooses the sort key in CompareTo: 1 sorts by _zIndex, 2 by _OrderIndex, and any other
        /// value falls back to _zIndex.
        /// </summary>
        protected int _CompareField = 1;
        protected bool _IsSizeable = false;
        protected bool _IsMoveable = false;
        protected bool _IsEraseable = false;
        protected bool _IsChangeable = false;
        protected Color _BackupgroundColorWhenEnter = Colors.Yellow;
        /// <summary>
        /// Default z-index of 10. CompareTo uses it under the default _CompareField of 1.
        /// </summary>
        protected int _zIndex = 10;
        /// <summary>
        /// Public backing field for IsDirty; writing either the field or the property changes the
        /// same value.
        /// </summary>
        public bool _isDirty = false;
        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }

        public string BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; }
        }

        public Rect BoundaryPoint
        {
            get { return _BoundaryPoint; }
            set { _BoundaryPoint = value; }
        }

        public string ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; }
        }

        public Rect InitialTargetSize
        {
            get { return _InitialTargetSize; }
            set { _InitialTargetSize = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public double PixelSize
        {
            get { return _PixelSize; }
            set { _PixelSize = value; }
        }

        public Point Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        public string IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        public int LayerIndex
        {
            get { return _LayerIndex; }
            set { _LayerIndex = value; }
        }

        public int OrderIndex
        {
            get { return _OrderIndex; }
            set { _OrderIndex = value; }
        }

        public string Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public virtual int Z_Index
        {
            get { return _zIndex; }
            set { _zIndex = value; }
        }

        private double _objX;
        /// <summary>
        /// OBJ_X, OBJ_Y, OBJ_W and OBJ_H are virtual, so a subclass may redirect them.
        /// CloneProperties assigns the target through these properties, which means any override on
        /// the target runs during a clone.
        /// </summary>
        public virtual double OBJ_X
        {
            get { return _objX; }
            set { _objX = value; }
        }

        private double _objY;
        public virtual double OBJ_Y
        {
            get { return _objY; }
            set { _objY = value; }
        }

        private double _objW;
        public virtual double OBJ_W
        {
            get { return _objW; }
            set { _objW = value; }
        }

        private double _objH;
        public virtual double OBJ_H
        {
            get { return _objH; }
            set { _objH = value; }
        }

        private double _clickedX;
        /// <summary>
        /// when clicked, the clicked point's X coordinate
        /// </summary>
        public virtual double ClickedX
        {
            get { return _clickedX; }
            set { _clickedX = value; }
        }

        private double _clickedY;
        /// <summary>
        /// when clicked, the clicked point's Y coordinate
        /// </summary>
        public virtual double ClickedY
        {
            get { return _clickedY; }
            set { _clickedY = value; }
        }

        public string ProcedureSliceType
        {
            get { return _sliceType; }
            set { _sliceType = value; }
        }

        public bool IsSizeable
        {
            get { return _IsSizeable; }
            set { _IsSizeable = value; }
        }

        public bool IsMoveable
        {
            get { return _IsMoveable; }
            set { _IsMoveable = value; }
        }

        public bool IsEraseable
        {
            get { return _IsEraseable; }
            set { _IsEraseable = value; }
        }

        public bool IsChangeable
        {
            get { return _IsChangeable; }
            set { _IsChangeable = value; }
        }

        public bool IsUserDrawing
        {
            get { return _IsUserDrawing; }
            // Turning user drawing on or off sets all four permission flags to the same value. The
            // flags can still be set one by one afterwards. For example, IsUserDrawing = false
            // followed by IsMoveable = true leaves a movable object that is not marked as
            // user-drawn.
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

        public Color BackupgroundColorWhenEnter
        {
            get { return _BackupgroundColorWhenEnter; }
            set { _BackupgroundColorWhenEnter = value; }
        }

        public int CompareField
        {
            get { return _CompareField; }
            set { _CompareField = value; }
        }

        public bool IsDirty { get { return _isDirty; } set { _isDirty = value; } }

        #endregion Field(Properties)

        #region Method

        /// <summary>
        /// Subclasses that override Initial need to call the base version, or the parent position
        /// and size fields are never filled.
        /// </summary>
        public virtual void Initial()
        {
            GetParentSize();
        }

        /// <summary>
        /// The base SetSize, ReScaling, Resizing and the other empty virtual methods below do
        /// nothing. Each subclass supplies its own behaviour.
        /// </summary>
        public virtual void SetSize(Point p1, Point p2)
        {
        }

        public virtual void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
        }

        public virtual void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        { }

        /// <summary>
        /// 取得畫布大小
        /// </summary>

        public void GetParentSize()
        {
            // The parent checks are separate if statements, not else-if, so a parent matching
            // several of the types would be read more than once and the last match wins. With no
            // parent, the origin is zero and the size is the motherboard size from
            // PlayControlProperty.
            if (this.Parent != null)
            {
                #region Parent為ImageSection
                // ＊＊＊顯示圖片介面Parent為ImageSection

                if (this.Parent is ImageSection)
                {
                    _ParentX = ((ImageSection)this.Parent).InitialBoundaryPoint.X;
                    _ParentY = ((ImageSection)this.Parent).InitialBoundaryPoint.Y;
                    _ParentWidth = ((ImageSection)this.Parent).InitialBoundaryPoint.Width;
                    _ParentHeight = ((ImageSection)this.Parent).InitialBoundaryPoint.Height;
                }
                #endregion Parent為ImageSection

                #region Parent為電子鍵盤
                // ＊＊＊電子鍵盤Parent為 LightableKeyboardSection

                if (this.Parent is LightableKeyboardSection)
                {
                    _ParentX = ((LightableKeyboardSection)this.Parent).InitialBoundaryPoint.X;
                    _ParentY = ((LightableKeyboardSection)this.Parent).InitialBoundaryPoint.Y;
                    _ParentWidth = ((LightableKeyboardSection)this.Parent).InitialBoundaryPoint.Width;
                    _ParentHeight = ((LightableKeyboardSection)this.Parent).InitialBoundaryPoint.Height;
                }
                #endregion Parent為電子鍵盤

                #region Parent為主機板
                // ＊＊＊Parent為主機板

                if (this.Parent is DefaultMotherboard)
                {
                    // DefaultMotherboard supplies its Bounds rectangle, while the two section
                    // types supply InitialBoundaryPoint.
                    _ParentX = ((DefaultMotherboard)this.Parent).Bounds.X;
                    _ParentY = ((DefaultMotherboard)this.Parent).Bounds.Y;
                    _ParentWidth = ((DefaultMotherboard)this.Parent).Bounds.Width;
                    _ParentHeight = ((DefaultMotherboard)this.Parent).Bounds.Height;
                }
                #endregion Parent為主機板
            }
            else
            {
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }

            // These checks run whether or not a parent exists. They replace only a NaN width or
            // height, which can come from a loaded "NaN" value; a default Rect has a width of
            // zero, which is kept.
            if (double.IsNaN(_InitialTargetSize.Width))
                _InitialTargetSize.Width = PlayFunction.PlayControlProperty.PlayControlWidth;
            if (double.IsNaN(_InitialTargetSize.Height))
                _InitialTargetSize.Height = PlayFunction.PlayControlProperty.TopToolbarHeight;
        }

        /// <summary>
        /// Every attribute read here except Opacity must exist on the element, because .Value is
        /// read directly from the result of Attribute. Opacity is optional, and when it is missing
        /// the current Opacity is left unchanged.
        /// </summary>
        protected void baseLoadXML(XElement el)
        {
            // The attribute names must stay identical to the ones SaveObjectBaseInfo writes, or
            // saved objects will not load back.
            this._Name = el.Attribute("Name").Value;
            this._FormatterType = el.Attribute("FormatterType").Value;
            this._Identifier = el.Attribute("Identifier").Value;
            this._BackColor = el.Attribute("BackColor").Value;

            Rect r;
            r = new Rect();
            // double.Parse uses the invariant culture, matching the number format that
            // SaveObjectBaseInfo wrote.
            r.X = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.X").Value, CultureInfo.InvariantCulture);
            r.Y = double.Parse(el.Attribute("BoundaryPoint.Bounds.Location.Y").Value, CultureInfo.InvariantCulture);
            r.Width = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Width").Value, CultureInfo.InvariantCulture);
            r.Height = double.Parse(el.Attribute("BoundaryPoint.Bounds.Size.Height").Value, CultureInfo.InvariantCulture);
            this._BoundaryPoint = r;
            bound2 = r;
            // bound2 is used for ReScaling function and resizing
            //bound record the position at the begining

            this._ForeColor = el.Attribute("ForeColor").Value;

            r = new Rect();
            // Only the width and height of InitialTargetSize are stored, so its X and Y load as
            // zero.
            r.Width = double.Parse(el.Attribute("InitialTargetSize.Width").Value, CultureInfo.InvariantCulture);
            r.Height = double.Parse(el.Attribute("InitialTargetSize.Height").Value, CultureInfo.InvariantCulture);
            this._InitialTargetSize = r;
            this._PixelSize = double.Parse(el.Attribute("PixelSize").Value, CultureInfo.InvariantCulture);

            Point p;
            p = new Point();
            p.X = double.Parse(el.Attribute("Scale.X").Value, CultureInfo.InvariantCulture);
            p.Y = double.Parse(el.Attribute("Scale.Y").Value, CultureInfo.InvariantCulture);
            this._Scale = p;

            this._IsSelected = el.Attribute("IsSelected").Value;
            // LayerIndex and OrderIndex are parsed as integers with the current culture, unlike
            // the double values above.
            this._LayerIndex = int.Parse(el.Attribute("LayerIndex").Value);
            this._OrderIndex = int.Parse(el.Attribute("OrderIndex").Value);
            this._Visible = el.Attribute("Visible").Value;

            if (el.Attribute("Opacity") != null)
                Opacity = double.Parse(el.Attribute("Opacity").Value, CultureInfo.InvariantCulture);
        }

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

        public void SetCompareField(int value)
        {
            _CompareField = value;
        }

        /// <summary>
        /// Only this object's _CompareField decides the key, so every element in a list should be
        /// given the same value through SetCompareField before sorting. Example: with field 1, this
        /// z-index 10 and the other 20, the result is negative and this object sorts first.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            WhiteboardObjectBase W = obj as WhiteboardObjectBase;
            if (W != null)
            {
                switch (_CompareField)
                {
                    case 1:
                        return this._zIndex.CompareTo(W._zIndex);

                    case 2:
                        return this._OrderIndex.CompareTo(W._OrderIndex);

                    default:
                        return this._zIndex.CompareTo(W._zIndex);
                }
            }
            else
            {
                // Any argument that is not a WhiteboardObjectBase throws here, including null.
                throw new ArgumentException("Object is not a WhiteboardObjectBase");
            }
        }

        //將class裡面的WhiteboardObjectBase的property存到xml裡面
        /// <summary>
        /// 儲存物件基底資料
        /// </summary>
        /// <param name="xElement">大標籤</param>
        public void SaveObjectBaseInfo(XElement xElement)
        {
            xElement.Add(new XAttribute("FormatterType", this._FormatterType));
            xElement.Add(new XAttribute("Identifier", this._Identifier));
            xElement.Add(new XAttribute("BackColor", this._BackColor));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Location.X", this._BoundaryPoint.X));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Location.Y", this._BoundaryPoint.Y));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Size.Width", this._BoundaryPoint.Width));
            xElement.Add(new XAttribute("BoundaryPoint.Bounds.Size.Height", this._BoundaryPoint.Height));
            xElement.Add(new XAttribute("ForeColor", this._ForeColor));
            xElement.Add(new XAttribute("InitialTargetSize.Width", this._InitialTargetSize.Width));
            xElement.Add(new XAttribute("InitialTargetSize.Height", this._InitialTargetSize.Height));
            xElement.Add(new XAttribute("Name", this._Name));
            xElement.Add(new XAttribute("PixelSize", this._PixelSize));
            xElement.Add(new XAttribute("Scale.X", this._Scale.X));
            xElement.Add(new XAttribute("Scale.Y", this._Scale.Y));

            xElement.Add(new XAttribute("IsSelected", this._IsSelected));

            xElement.Add(new XAttribute("LayerIndex", this._LayerIndex));
            xElement.Add(new XAttribute("OrderIndex", this._OrderIndex));
            xElement.Add(new XAttribute("Visible", this._Visible));

            // Opacity is always written, but baseLoadXML treats it as optional.
            xElement.Add(new XAttribute("Opacity", Opacity));
        }

        /// <summary>
        /// 複製屬性
        /// </summary>
        /// <param name="whiteboardObjectBase">複製對象</param>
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
            // Z_Index is assigned through its virtual property, so a subclass override on the
            // target applies.
            whiteboardObjectBase.Z_Index = this._zIndex;
            whiteboardObjectBase.OBJ_X = this.OBJ_X;
            whiteboardObjectBase.OBJ_Y = this.OBJ_Y;
            whiteboardObjectBase.OBJ_W = this.OBJ_W;
            whiteboardObjectBase.OBJ_H = this.OBJ_H;
            // The target's ClickedX and ClickedY properties receive this object's Clicked_X and
            // Clicked_Y fields, not its own ClickedX and ClickedY property values.
            whiteboardObjectBase.ClickedX = this.Clicked_X;
            whiteboardObjectBase.ClickedY = this.Clicked_Y;
            whiteboardObjectBase.ProcedureSliceType = this._sliceType;
            whiteboardObjectBase.IsSizeable = this._IsSizeable;
            whiteboardObjectBase.IsMoveable = this._IsMoveable;
            whiteboardObjectBase.IsEraseable = this._IsEraseable;
            whiteboardObjectBase.IsChangeable = this._IsChangeable;
            // Assigned through the field so the four permission flags copied above are kept as
            // they are.
            whiteboardObjectBase._IsUserDrawing = this._IsUserDrawing;
            whiteboardObjectBase._CompareField = this._CompareField;
            whiteboardObjectBase._BackupgroundColorWhenEnter = this._BackupgroundColorWhenEnter;
        }

        public virtual void MoveTo(double x, double y)
        {
        }

        /// <summary>
        /// The base version sets the Canvas Opacity, which is the value SaveObjectBaseInfo writes
        /// and baseLoadXML restores.
        /// </summary>
        public virtual void SetOpacity(double value)
        {
            Opacity = value;
        }

        #endregion Method
    }
}
