/*
 * Represents a presentation-mode video section. The XElement constructor loads and draws at once,
 * while the parameterless one leaves those steps to the caller. Initial takes the section's parent
 * frame from the parent's Canvas position and size, or falls back to the board's origin and full
 * size. The explicit ISection.Name passes reads and writes straight through to the base Name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Expression.Drawing;
using System.Xml.Linq;
using Dorsatro.AddIns.Common;

namespace eBook.Model
{
    public class PresentationVideoSection : VideoSection, ISection
    {
        public PresentationVideoSection()
        {
        }

        public PresentationVideoSection(XElement el)
        {
            LoadXML(el);

            DrawObject();
        }


        /// <summary>
        /// With a parent, the values come from its attached Left and Top and its Width and Height.
        /// An unset Width or Height reads back as NaN. Without a parent, the frame is the whole
        /// board starting at (0,0).
        /// </summary>
        public void Initial()
        {
            if (Parent != null)
            {
                this._ParentX = (double)Parent.GetValue(Canvas.LeftProperty);
                this._ParentY = (double)Parent.GetValue(Canvas.TopProperty);
                this._ParentWidth = (double)Parent.GetValue(Canvas.WidthProperty);
                this._ParentHeight = (double)Parent.GetValue(Canvas.HeightProperty);
            }
            else
            {
                this._ParentX = 0;
                this._ParentY = 0;
                this._ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                this._ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        string ISection.Name 
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
    }
}
