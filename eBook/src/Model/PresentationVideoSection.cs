/*
 * Builds a video section from an XML element by loading it and then drawing it. Initial records
 * the parent's position and size, or uses the origin and the motherboard dimensions when the
 * section has no parent. The ISection name is routed to the base Name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Threading;
using static eBook.Model.PlayFunction;
using eBook.Utility;
namespace eBook.Model
{
    public class PresentationVideoSection : VideoSection, ISection
    {
        public PresentationVideoSection() { }
        public PresentationVideoSection(XElement el)
        {
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// Call this after the section has been placed, because the parent's values are read at
        /// call time; with no parent it falls back to (0,0) and the motherboard size.
        /// </summary>
        public void Initial()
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
                _ParentWidth = PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayControlProperty.MotherboardHeight;
            }
        }

        /// <summary>
        /// The explicit implementation forwards to base Name, so the interface and the element
        /// share one name value.
        /// </summary>
        string ISection.Name  { get => base.Name; set => base.Name = value; }
    }
}
