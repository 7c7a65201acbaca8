/*
 * Represents a connection line between two items, named by From and To ids, in a matching
 * exercise, built on the arrow line's drawing. It loads its ids, ordering and direction rule from
 * XML attributes and draws as a thin line in the preset Stroke brush or yellow. A collapsed label
 * showing the order index sits at the box centre until ShowSequency reveals it. IsCorrect checks
 * an attempted connection against the stored ends, and CompareTo lets connectors be sorted by
 * z-order or connection order.
 */
using System;
using System.Collections.Generic;
using eBook.Model;
using System.Windows.Media;
using Microsoft.Expression.Controls;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows;
using eBook.Utility;

namespace eBook.Model
{
    public class ConnectorObject : ArrowLineObject, ISequencyRectangle
    {
        private string _from;
        private string _to;

        private int _connectOrderIndex;
        /// <summary>
        /// IsCorrect recognises the direction rules "Unidirectional" and "Bilateral".
        /// </summary>
        protected string _Interactivedirec;
        Brush _stroke;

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


        public int RectangleOrderIndex
        {
            get { return _connectOrderIndex; }
            set { _connectOrderIndex = value; }
        }

        public string Interactivedirec
        {
            get { return _Interactivedirec; }
            set { _Interactivedirec = value; }
        }
       

        /// <summary>
        /// Optional brush set before DrawObject; it replaces the default yellow stroke.
        /// </summary>
        public Brush Stroke { get => _stroke; set => _stroke = value; }

        protected TextBlock txtSequency = null;

        public bool IsAnswerItem = false;
        public bool IsPictureSlide = false;
        private Canvas closeButton = new Canvas();

        public bool IsExamAnswer = false;
        
        public ConnectorObject()
            : base()
        { }

        /// <summary>
        /// From, To and ConnectOrderIndex must be present, and the index must parse as an int. A
        /// missing Interactivedirec defaults to "Unidirectional". No Points are read here.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            this.baseLoadXML(el);
            _from = el.Attribute("From").Value;
            _to = el.Attribute("To").Value;
            _connectOrderIndex = Int32.Parse(el.Attribute("ConnectOrderIndex").Value);
            _Interactivedirec = el.Attribute("Interactivedirec") != null ? el.Attribute("Interactivedirec").Value : "Unidirectional";
        }

        /// <summary>
        /// After the base draw, stroke and thickness are overridden, and the connector is locked
        /// against moving and resizing. The label text is taken from RectangleOrderIndex now, so
        /// later index changes do not refresh it.
        /// </summary>
        public override void DrawObject()
        {

            base.DrawObject();
            obj.Stroke = Stroke == null ? new SolidColorBrush(Colors.Yellow) : Stroke;
        
            obj.StrokeThickness = 1;

            IsMoveable = false;
            IsSizeable = false;


            txtSequency = new TextBlock();
            txtSequency.Text = this.RectangleOrderIndex.ToString();
           
            this.Children.Add(txtSequency);
            txtSequency.Visibility = Visibility.Collapsed;
 
           
        }

        /// <summary>
        /// Hiding both clears the stroke and collapses the shape. Showing restores the fore colour,
        /// or red when there is none.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                obj.Visibility = Visibility.Visible;
                if (_ForeColor != null)
                    obj.Stroke = DrawingTool.ColorParser(_ForeColor);
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);
                obj.Visibility = Visibility.Collapsed;
            }
        }

        public void ShowColor(bool canShow, Color color)
        {
            if (canShow)
            {
                obj.Visibility = Visibility.Visible;
                {
                    obj.Stroke = new SolidColorBrush(color);
                }
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);
                obj.Visibility = Visibility.Collapsed;
            }

        }
     

       



        /// <summary>
        /// Example with From "A" and To "B": under Unidirectional only ("A","B") is correct. Under
        /// Bilateral ("B","A") is also correct, but a test whose two ids are equal is rejected. Any
        /// other or null direction always returns false.
        /// </summary>
        public bool IsCorrect(string testFromID, string testToID)
        {
            bool answerIsCorrect = false;
            if (Interactivedirec != null && Interactivedirec == "Unidirectional")
            {
                if ((this.From == testFromID) && (this.To == testToID))
                {
                    answerIsCorrect = true;
                }
                else
                    answerIsCorrect = false;
            }
            else if (Interactivedirec != null && Interactivedirec == "Bilateral")
            {
                if (((this.From == testFromID) && (this.To == testToID)) || ((this.To == testFromID) && (this.From == testToID)))
                {
                    if (testFromID != testToID)
                        answerIsCorrect = true;
                    else
                        answerIsCorrect = false;
                }
                else
                    answerIsCorrect = false;
            }
            return answerIsCorrect;
        }


        #region Implementation of IComparable

        /// <summary>
        /// Compare field 2 sorts by connection order, and 1 or any other value sorts by z-index. A
        /// non-connector argument returns 999, which places this one after it.
        /// </summary>
        public override int CompareTo(object objt)
        {
            ConnectorObject item = objt as ConnectorObject;
            if (item != null)
            {
                switch (this._CompareField)
                {
                    case 1:
                        return _zIndex.CompareTo(item._zIndex);
                    case 2:
                        return _connectOrderIndex.CompareTo(item._connectOrderIndex);
                    default:
                        return _zIndex.CompareTo(item._zIndex);
                }
            }
            return 999;
        }

        #endregion

        /// <summary>
        /// Detaches the arrow and removes this object from a parent Canvas, if it has one. obj is
        /// null afterwards, so members that use the arrow must not run on a removed connector.
        /// </summary>
        public void Remove()
        {
            if (obj != null)
            {
                this.Children.Remove(obj);
                obj = null;
            }

            Canvas whiteboardCanvas = this.Parent as Canvas;
            if (whiteboardCanvas != null)
            {
                whiteboardCanvas.Children.Remove(this);
            }
        }

        /// <summary>
        /// Requires DrawObject to have run first, since it creates txtSequency.
        /// </summary>
        public override void ShowSequency(bool canShow)
        {
            if (canShow)
            {
                txtSequency.Visibility = Visibility.Visible;
                txtSequency.Foreground = new SolidColorBrush(Colors.Red);
                txtSequency.FontSize = 14;
                AdjustTickAndHandPos();
            }
            else
            {
                txtSequency.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Puts the 20x20 label's top-left at the box centre. Example: a box at (100,50) sized
        /// 200x80 places it at (200,90).
        /// </summary>
        private void AdjustTickAndHandPos()
        {

            double x = 0;
            double y = 0;
            double w = 0;
            double h = 0;

            if (txtSequency != null)
            {
                w = 20;
                h = 20;
                x = this._BoundaryPoint.X + (_BoundaryPoint.Width / 2);
                y = this._BoundaryPoint.Y + (_BoundaryPoint.Height / 2);
                txtSequency.SetValue(Canvas.LeftProperty, x);
                txtSequency.SetValue(Canvas.TopProperty, y);
                txtSequency.Width = w;
                txtSequency.Height = h;
            }
        }

    }

}
