/*
 * Shows a free-text answer box on an interactive touch rectangle and keeps it fitted to its
 * parent. LoadXML reads only the base fields. DrawObject then creates the text box, but only for
 * the procedure slice type. ReScaling later sizes and places the box, and the rectangle for that
 * slice type, from stored proportions. When the box sits in a practice image section, its key and
 * focus events are passed on through this object's own events, with this object as the sender.
 */
using System;
using System.Xml.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using eBook.Utility;

namespace eBook.Model.Object
{
    public class EssayQuestionObject : InteractiveTouchRectangleObject
    {
        /// <summary>
        /// The text comes from TxtBox, which this class assigns only in DrawTextBox, so the answer
        /// is only available after DrawObject has run for the procedure slice type.
        /// </summary>
        public string InuptAnswer
        {
            get { return TxtBox.Text; }
        }
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
    }

        public override void DrawObject()
        {
            // Only the procedure slice type gets a text box; for any other slice type this method
            // draws nothing.
            switch (this._sliceType)
            {
                case "eBook.Model.InteractiveProcedureSlice":
                    DrawTextBox();
                    break;
            }
        }

        private void DrawTextBox()
        {
            TxtBox = new TextBox();
            // When the config asks for transparent rectangles, the background and border are
            // removed so that only the typed text shows over the page.
            if (Config.TransparentInteractiveTouchRectangle)
            {
                TxtBox.Background = new SolidColorBrush(Colors.Transparent);
                TxtBox.BorderThickness = new Thickness(0, 0, 0, 0);
            }
            TxtBox.FontSize = 14;
            this.Children.Add(TxtBox);
            // Parent is checked at the moment of drawing. A box drawn under any other parent still
            // accepts typing but raises none of this object's key or focus events.
            if (this.Parent is PracticeImageSection)
                CombineTextBoxEventMethod();
        }
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;

            // Each rate is a fraction of the old target size. For example, a width of 200 on an
            // 800-wide target gives 0.25, and a new parent 1000 wide then yields a width of 250.
            double w_rate = this._BoundaryPoint.Width / this._InitialTargetSize.Width;
            double h_rate = this._BoundaryPoint.Height / this._InitialTargetSize.Height;
            double x_rate = this._BoundaryPoint.X / this._InitialTargetSize.Width;
            double y_rate = this._BoundaryPoint.Y / this._InitialTargetSize.Height;

            double w = this._ParentWidth * w_rate;
            double h = this._ParentHeight * h_rate;
            double x = this._ParentWidth * x_rate;
            double y = this._ParentHeight * y_rate;

            this._BoundaryPoint.X = x;
            this._BoundaryPoint.Y = y;
            this._BoundaryPoint.Width = w;
            this._BoundaryPoint.Height = h;
            // The new parent size replaces the reference size, so the next call computes its rates
            // against the values just stored and repeated calls do not drift.
            this._InitialTargetSize.Width = parentW;
            this._InitialTargetSize.Height = parentH;

            // TxtBox is null when DrawObject did not create it, so this step is skipped for other
            // slice types.
            if (TxtBox != null)
            {
                TxtBox.Width = w;
                TxtBox.Height = h;
                TxtBox.SetValue(Canvas.LeftProperty, x);
                TxtBox.SetValue(Canvas.TopProperty, y);
                this.DynamicFontSize();
                TxtBox.VerticalAlignment = VerticalAlignment.Top;
                TxtBox.Padding = new Thickness(0);
                TxtBox.VerticalContentAlignment = VerticalAlignment.Top;
                if (Config.LayoutDirection == "RightToLeft")
                    TxtBox.TextAlignment = TextAlignment.Right;
            }
            switch (this._sliceType)
            {
                case "eBook.Model.InteractiveProcedureSlice":
                    if (objRectangle != null)
                    {
                        objRectangle.Width = w;
                        objRectangle.Height = h;
                        objRectangle.SetValue(Canvas.LeftProperty, x);
                        objRectangle.SetValue(Canvas.TopProperty, y);
                    }
                    break;
            }

        }
        private void CombineTextBoxEventMethod()
        {
            this.TxtBox.KeyDown += OnTextBoxKeyDown;
            this.TxtBox.GotFocus += OnTextBoxGotFocus;
            this.TxtBox.LostFocus += OnTextBoxLostFocus;
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter raises its own event and is marked handled, which keeps the key from going on
            // to the text box.
            if (e.Key == Key.Enter)
            {
                if (this.OnTextBoxKeyDownWithEnterEvent != null)
                    this.OnTextBoxKeyDownWithEnterEvent(this, e);
                e.Handled = true;
            }
            else
            {
                if (this.OnTextBoxKeyDownEvent != null)
                {
                    // Any other key raises the general key event with empty arguments, so
                    // subscribers learn that a key was pressed but not which one.
                    this.OnTextBoxKeyDownEvent(this, EventArgs.Empty);
                }
            }
        }

        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            if (this.OnTextBoxGotFocusEvent != null)
            {
                this.OnTextBoxGotFocusEvent(this, EventArgs.Empty);
            }
        }

        private void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            if (this.OnTextBoxLostFocusEvent != null)
            {
                this.OnTextBoxLostFocusEvent(this, EventArgs.Empty);
            }
        }
    }
}
