/*
 * Extends the arrow line into a connector between two components named by the From and To ids,
 * with an order index and a direction read from XML. DrawObject draws it as a thin yellow line
 * that cannot be moved or resized, and adds a hidden TextBlock showing the order index. ShowColor
 * hides or recolours the line, and ShowSequency shows the index at the centre of the bounds.
 * CompareTo sorts connectors by z-index or by order index, depending on _CompareField.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using WhiteBoard;
using eBook.Utility;
using System.Windows.Controls.Primitives;
using eBook.OperationService;
using System.ServiceModel;
using eBook.Resources;
using eBook.DB_operation;
using System.ServiceModel.Channels;

namespace eBook.Model
{
    public class ConnectorObject : ArrowLineObject, ISequencyRectangle
    {
        /// <summary>
        /// DrawObject creates this text block. ShowSequency dereferences it, so DrawObject must run
        /// first.
        /// </summary>
        protected TextBlock txtSequency = null;
        private string _from;
        /// <summary>
        /// 获取及设置连接对象路径的起点组件ID
        /// </summary>
        public string From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }
        private string _to;
        /// <summary>
        /// 获取及设置连接对象路径的终点组件ID
        /// </summary>
        public string To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }
        /// <summary>
        /// The connector's order, shown by txtSequency and used by CompareTo when _CompareField is
        /// 2.
        /// </summary>
        private int _connectOrderIndex;
        /// <summary>
        /// 获取及设置交互活动的执行优先级
        /// </summary>
        public int RectangleOrderIndex
        {
            get
            {
                return _connectOrderIndex;
            }
            set
            {
                _connectOrderIndex = value;
            }
        }
        protected string _Interactivedirec;
        /// <summary>
        /// 设置连接路径的方向 取值  双向 ("Bidirectional")  和  单向 ("Unidirectional")
        /// </summary>
        public string Interactivedirec
        {
            get
            {
                return _Interactivedirec;
            }
            set
            {
                _Interactivedirec = value;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ConnectorObject()
        {
        }
        //功能：利用数据库中的交互连线数据初始化一条交互路径笔记
        /// <summary>
        /// 数据库对象属性赋值到ConnectorObject新实例对象中，并通过数据驱动绘制ConnectorObject新实例对象
        /// </summary>
        /// <param name="el">数据</param>
        public override void LoadXML(XElement el)
        {
            // Reads only the base info and the connector attributes, not DashStyle or Points, so
            // linePath keeps whatever it held. A missing From, To or ConnectOrderIndex throws, and
            // so does a non-integer order index in int.Parse. A missing Interactivedirec defaults
            // to Unidirectional.
            baseLoadXML(el);
            _from = el.Attribute("From").Value;
            _to = el.Attribute("To").Value;
            _connectOrderIndex = int.Parse(el.Attribute("ConnectOrderIndex").Value);
            _Interactivedirec = el.Attribute("Interactivedirec") != null ? el.Attribute("Interactivedirec").Value : "Unidirectional";
        }
        /// <summary>
        /// 绘制ConnectorObject空间
        /// </summary>
        public override void DrawObject()
        {
            base.DrawObject();
            // Replaces the base draw's stroke with yellow at 1 pixel.
            obj.Stroke = new SolidColorBrush(Colors.Yellow);
            obj.StrokeThickness = 1;
            this.IsMoveable = false;
            this.IsSizeable = false;
            txtSequency = new TextBlock();
            // The text is captured now, so later changes to RectangleOrderIndex show only after
            // DrawObject runs again.
            txtSequency.Text = this.RectangleOrderIndex.ToString();
            Children.Add(txtSequency);
            txtSequency.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 控制连接路径是否显示边框
        /// </summary>
        /// <param name="canShow"></param>
        public void ShowColor(bool canShow)
        {
            // Hiding sets a transparent stroke and collapses the control. Showing makes it visible
            // again with _ForeColor, or red when that is null.
            if (canShow)
            {
                obj.Visibility = System.Windows.Visibility.Visible;
                if (_ForeColor != null)
                    obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);
                obj.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Works like ShowColor(bool), but shows the given colour instead of _ForeColor.
        /// </summary>
        public void ShowColor(bool canShow, Color color)
        {
            if (canShow)
            {
                obj.Visibility = System.Windows.Visibility.Visible;
                obj.Stroke = new SolidColorBrush(color);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);
                obj.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        public override int CompareTo(object objt)
        {
            // _CompareField 2 orders by order index, while 1 and any other value order by z-index.
            // Example: order indexes 3 and 5 under field 2 give a negative result. A non-connector
            // argument returns 999, so this connector compares as greater.
            ConnectorObject oob = objt as ConnectorObject;
            if (oob != null)
            {
                switch (_CompareField)
                {
                    case 1:
                        return this._zIndex.CompareTo(oob._zIndex);
                    case 2:
                        return this._connectOrderIndex.CompareTo(oob._connectOrderIndex);
                    default:
                        return this._zIndex.CompareTo(oob._zIndex);
                }
            }
            return 999;
        }
        /// <summary>
        /// 显示交互路径索引号
        /// </summary>
        /// <param name="canShow"></param>
        public override void ShowSequency(bool canShow)
        {
            if (canShow)
            {
                // Shows the index in red at size 14 and positions it from the current bounds.
                txtSequency.Visibility = System.Windows.Visibility.Visible;
                txtSequency.Foreground = new SolidColorBrush(Colors.Red);
                txtSequency.FontSize = 14;
                AdjustTickAndHandPos();
            }
            else
            {
                txtSequency.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        private void AdjustTickAndHandPos()
        {
            // Places a 20 by 20 text box with its top-left at the centre of the bounds, and does
            // nothing while txtSequency is null. Example: bounds with X 100, width 60, Y 40 and
            // height 20 put it at (130, 50).
            double posX = 0, posY = 0, w = 0, h = 0;
            if (txtSequency != null)
            {
                w = 20;
                h = 20;
                posX = _BoundaryPoint.X + _BoundaryPoint.Width / 2;
                posY = _BoundaryPoint.Y + _BoundaryPoint.Height / 2;

                txtSequency.SetValue(Canvas.LeftProperty, posX);
                txtSequency.SetValue(Canvas.TopProperty, posY);
                txtSequency.Width = w;
                txtSequency.Height = h;
            }
        }
    }
}
