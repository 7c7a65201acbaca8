/*
 * Builds a flash section from an XML element by loading it and then drawing it, and on Initial
 * records the parent's canvas position and size as its reference frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace eBook.Model
{
    public class PresentationFlashSection : FlashSection, ISection
    {
        public PresentationFlashSection()
        {
        }

        public PresentationFlashSection(XElement el)
        {
            // 載入XML
            LoadXML(el);
            DrawObject();
        }

        public void Initial()
        {
            if (Parent != null)
            {
                _ParentX = (double)Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)Parent.GetValue(Canvas.TopProperty);

                _ParentWidth = (double)Parent.GetValue(WidthProperty);
                _ParentHeight = (double)Parent.GetValue(HeightProperty);
            }
            else {
                // With no parent, the reference frame becomes the origin and the motherboard's
                // width and height from the play control settings.
                _ParentX = 0;
                _ParentY = 0;

                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }
    }
}
