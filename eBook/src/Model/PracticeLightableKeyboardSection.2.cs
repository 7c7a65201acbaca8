/*
 * Practice variant of the lightable keyboard section: it records the slice type, resolves the area
 * it lays out against, and starts the section's media.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Browser;
using System.Windows.Printing;


namespace eBook.Model
{
    public class PracticeLightableKeyboardSection : LightableKeyboardSection, ISection
    {
        public PracticeLightableKeyboardSection(string _sliceType)
        {
            _procedureSliceType = _sliceType;
        }

        /// <summary>
        /// Compute the storyboard's parent boundary, if the story board don't have parent, return the motherboard's width and height
        /// </summary>
        public void Initial()
        {
            if (this.Parent != null)
            {
                // Reads the parent's Canvas position and size as boxed doubles; a Width or Height
                // that was never set comes back as NaN.
                _ParentX = (double)this.Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)this.Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (double)this.Parent.GetValue(FrameworkElement.WidthProperty);
                _ParentHeight = (double)this.Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        public void Play()
        {
            // Delegates to the media object held by the base section, which must be set before
            // Play is called.
            _ObjMedia.Play();
        }
    }
}
