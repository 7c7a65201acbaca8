/*
 * A VideoSection that can be built from XML and records its parent canvas's position and size for
 * layout.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;

namespace eBook.Model
{
    public class PreviewVideoSection : VideoSection, ISection
    {
        public PreviewVideoSection()
            : base()
        {
        }
        /// <summary>
        /// LoadXML runs before DrawObject so drawing uses the loaded values.
        /// </summary>
        public PreviewVideoSection(XElement el)
            : base()
        {
            LoadXML(el);
            DrawObject();
        }

        /// <summary>
        /// With no parent, the section is laid out as if placed at the origin inside an area the
        /// size of the play control.
        /// </summary>
        public void Initial() {
            if (Parent != null)
            {
                _ParentX = (Double)this.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (Double)this.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (Double)this.Parent.GetValue(FrameworkElement.WidthProperty);
                _ParentHeight = (Double)this.Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                _ParentX = 0D;
                _ParentY = 0D;
                _ParentWidth = PlayFunction.PlayControlProperty.PlayControlWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.PlayControlHeight;
            }
        }

        /// <summary>
        /// The explicit ISection.Name forwards to the element's own Name.
        /// </summary>
        string ISection.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }
}
