/*
 * A border-only rectangle overlay is configured from an XML element and drawn onto this whiteboard
 * panel. The order is LoadXML, then DrawObject, then ReScaling or ShowColor. LoadXML fills the
 * border fields. DrawObject builds the Rectangle from those fields. The rest operate on that
 * Rectangle. _BoundaryPoint and _InitialTargetSize are shared state: they carry the box and the
 * parent size it was measured against, so each ReScaling call works from the last one. The mouse
 * handlers set or clear the shared PlayFunction.IsInJumpRectangleObject flag while the pointer is
 * over the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using eBook.Utility;
using System.Windows.Input;
namespace eBook.Model
{
    /// <summary>
    /// 提供會傳兩份檔案時參考用的圖 
    /// </summary>
    public class AdditionalFileObject : WhiteboardObjectBase
    {
        //目前文件搬移的X座標轉換
        public override double OBJ_X
        {
            // These accessors only read and write _BoundaryPoint. Setting them does not move or
            // resize the drawn rectangle; ReScaling is where the shape itself is placed.
            get
            {
                return _BoundaryPoint.X;
            }
            set
            {
                _BoundaryPoint.X = value;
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
            }
        }

        /// <summary>
        /// Created by DrawObject. ReScaling and ShowColor dereference it, so DrawObject must run
        /// before either of them.
        /// </summary>
        private Rectangle obj = null;

        string _BorderStyle;
        string _BorderColor;
        string _ShapeStyle = "";
        double _BorderWidth = 0;
        string _PathFileName;
        public string PathFileName
        {
            get
            {
                return _PathFileName;
            }
            set
            {
                _PathFileName = value;
            }
        }
        //在物件內安插一個順序
        int _RectangleOrderIndex = 1;
        public AdditionalFileObject()
            : base()
        {
         
        }


        public override void Initial()
        {
            base.Initial();

        }

        /// <summary>
        /// Scales the box by the same proportions when the parent changes size. Each coordinate is
        /// divided by the last parent size, then multiplied by the new one. Example: X 100 and
        /// width 200 measured against width 800, with a new parent width of 1200, give ratios 0.125
        /// and 0.25. The rectangle then lands at X 150 with width 300.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            this._ParentWidth = parentW;
            this._ParentHeight = parentH;

            //取得比例值
            double ITRatioWidth = _BoundaryPoint.Width / _InitialTargetSize.Width;
            double ITRatioHeight = _BoundaryPoint.Height / _InitialTargetSize.Height;
            double ITRatioBPX = _BoundaryPoint.X / _InitialTargetSize.Width;
            double ITRatioBPY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            //重設圖型大小和位置
            double newWidth = _ParentWidth * ITRatioWidth;
            double newHeight = _ParentHeight * ITRatioHeight;
            double newX = _ParentWidth * ITRatioBPX;
            double newY = _ParentHeight * ITRatioBPY;

            this.obj.Width = newWidth;
            this.obj.Height = newHeight;
            //如果放在左下角X瑞變成負的會出Bug 所以改成設定就好 
            this.obj.SetValue(Canvas.LeftProperty, newX);
            this.obj.SetValue(Canvas.TopProperty, newY);

            //下面的設定會影響到錄製
            _BoundaryPoint.X = newX;
            _BoundaryPoint.Y = newY;
            _BoundaryPoint.Width = newWidth;
            _BoundaryPoint.Height = newHeight;
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
        }


        /// <summary>
        /// BorderColor, BorderStyle and BorderWidth are read without a null check, so the element
        /// must carry all three. PathFileName is optional: when it is absent, the property keeps
        /// whatever value it already had.
        /// </summary>
        public override void LoadXML(XElement el)
        {
              this.baseLoadXML(el);
              _BorderColor = el.Attribute("BorderColor").Value;
              _BorderStyle = el.Attribute("BorderStyle").Value;
              // double.Parse uses the current culture and throws on text that is not a number.
              _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value);
              if (el.Attribute("PathFileName") != null)
              {
                  PathFileName = el.Attribute("PathFileName").Value;
              }
             

        }

        /// <summary>
        /// Builds a new transparent-filled Rectangle from the loaded border fields and adds it to
        /// Children. The stroke is what makes the box visible.
        /// </summary>
        public override void DrawObject()
        {
          
            obj = new Rectangle();
            obj.Fill = new SolidColorBrush(Colors.Transparent);

            // Known style names map to indices 1–4 of BorderStyleDefinition. "Solid", an unknown
            // name and a null style all fall back to index 0.
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1);
                    break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2);
                    break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3);
                    break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4);
                    break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }


            // With no stored color the border is drawn red, the same fallback that ShowColor uses.
            if (this._BorderColor != null)
                obj.Stroke = DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            obj.StrokeThickness = _BorderWidth;
            Children.Add(obj);


            // Removing the handler before adding it keeps a single MouseEnter subscription even if
            // DrawObject runs again.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave += new MouseEventHandler(AdditionalFileObject_MouseLeave);   
        }

        /// <summary>
        /// Clears the flag that OnMouseEnter may have set, so it only stays true while the pointer
        /// is inside the box.
        /// </summary>
        void AdditionalFileObject_MouseLeave(object sender, MouseEventArgs e)
        {
            PlayFunction.IsInJumpRectangleObject = false; 
        }        

        //跳頁的邊框
        public void ShowColor(bool canShow)
        {
          

            // True restores the stored border color, or red when none was loaded. False makes the
            // stroke transparent, and since the fill is already transparent the box disappears
            // without leaving Children.
            if (canShow)//設定背景色
            {
                if(_BorderColor!=null)
                {
                    SolidColorBrush com = DrawingTool.ColorParser(_BorderColor);
                    obj.Stroke = com;
                }
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);

 
            }
            else//除掉背景色
            {
                obj.Stroke =new SolidColorBrush(Colors.Transparent);
            }
        }

        //請道具列 更換狀態 在錄製的時候 會受到影響才加的
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The flag is only raised when a drawing tool other than Cursor is active or the
            // screen is not in its Normal state. With the plain cursor in Normal state, entering
            // changes nothing.
            if (PlayFunction.DrawingType != eBook.Utility.Drawing.Cursor ||    PlayFunction.ScreenOpState != eBook.Utility.ScreenOpState.Normal)
            {
                PlayFunction.IsInJumpRectangleObject = true;
            }
        }
    }
}
