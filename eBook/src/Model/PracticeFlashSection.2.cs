/*
 * A flash section that can be built from an XElement by loading and then drawing. Its Initial
 * records the parent's canvas position and size. With no parent, it uses the origin and the
 * motherboard size held by PlayFunction.PlayControlProperty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using eBook.Utility;
using System.Xml.Linq;
using eBook.Model;

namespace eBook.Model
{
    public class PracticeFlashSection : FlashSection, ISection
    {
        public PracticeFlashSection()
        {
        }

        public PracticeFlashSection(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Declared with new, so it hides the base Initial; a call made through a
        /// FlashSection-typed reference runs the base version instead.
        /// </summary>
        public new void Initial()
        {
            if (this.Parent != null)
            {
                _ParentX = (double)this.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)this.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (double)this.Parent.GetValue(Canvas.WidthProperty);
                _ParentHeight = (double)this.Parent.GetValue(Canvas.HeightProperty);
            }
            else
            {
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }
    }
}
