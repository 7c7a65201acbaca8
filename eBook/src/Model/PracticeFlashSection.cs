/*
 * Lays out a flash section for practice slices: the XML constructor loads the element's settings
 * and draws at once, and Initial records the box the section works within, taken from its parent
 * canvas when it has one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Xml.Linq;

namespace eBook.Model
{
    public class PracticeFlashSection:FlashSection,ISection
    {
        public PracticeFlashSection():base()
        {        
        }
        public PracticeFlashSection(XElement el):base()
        {
            this.LoadXML(el);
            this.DrawObject();
        }
        public void Initial()
        {
            if (this.Parent != null)
            {
                this._ParentX = (double)Parent.GetValue(Canvas.LeftProperty);
                this._ParentY = (double)Parent.GetValue(Canvas.TopProperty);
                this._ParentWidth = (double)Parent.GetValue(FrameworkElement.WidthProperty);
                this._ParentHeight = (double)Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                this._ParentX = 0;
                this._ParentY = 0;
                this._ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                this._ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }
    }
}
