/*
 * A FlashSection that can be built from XML by loading and then drawing. Initial records the
 * parent's position and size as its reference frame. Without a parent, it uses origin zero and the
 * motherboard size from PlayFunction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.Utility;
using GifImageLib;

namespace eBook.Model
{
    public class PresentationFlashSection : FlashSection, ISection
    {
        public PresentationFlashSection()
            : base()
        {
        }

        public PresentationFlashSection(XElement el)
        {
            this.LoadXML(el);
            this.DrawObject();
        }
        public void Initial()
        {
            if (Parent != null)
            {
                // Reads the parent's Canvas.Left, Canvas.Top, Width and Height through GetValue,
                // casting each to double.
                _ParentX = (double)base.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)base.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (double)base.Parent.GetValue(Canvas.WidthProperty);
                _ParentHeight = (double)base.Parent.GetValue(Canvas.HeightProperty);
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
