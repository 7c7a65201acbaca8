/*
 * Video section used for previews, built either empty or from an XML element that is loaded and
 * then drawn.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
    public class PreviewVideoSection : VideoSection, ISection
    {
        #region Constructor

        public PreviewVideoSection()
            : base()
        { }

        public PreviewVideoSection(XElement el)
            : base()
        {
            LoadXML(el);
            DrawObject();
        }

        #endregion

        /// <summary>
        /// Caches the parent's canvas position and size; without a parent it falls back to origin
        /// 0,0 and the play control's width and height.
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
                _ParentWidth = PlayFunction.PlayControlProperty.PlayControlWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.PlayControlHeight;
            }
        }

        /// <summary>
        /// Explicit ISection name that reads and writes the base Name.
        /// </summary>
        string ISection.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }
}
