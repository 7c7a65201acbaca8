/*
 * Practice variant of the keyboard section that adds Initial and Play. Initial copies the parent's
 * position and size into the inherited fields, falling back to the motherboard size in
 * PlayControlProperty when there is no parent. Play starts the media element set through ObjMedia.
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Media.Animation;
using Microsoft.Expression.Interactivity.Media;

namespace eBook.Model
{
    /// <summary>
    /// 第二章頁面(按鍵效果)
    /// </summary>
    public class PracticeLightableKeyboardSection : LightableKeyboardSection, ISection
    {

        public PracticeLightableKeyboardSection(string _sliceType)
        {
            _procedureSliceType = _sliceType;

        }

        public void Initial()
        {
            if (Parent != null)
            {
                // The casts expect these properties to hold doubles; an unset Left or Width reads
                // as NaN.
                _ParentX = (double)Parent.GetValue(Canvas.LeftProperty);
                _ParentY = (double)Parent.GetValue(Canvas.TopProperty);
                _ParentWidth = (double)Parent.GetValue(FrameworkElement.WidthProperty);
                _ParentHeight = (double)Parent.GetValue(FrameworkElement.HeightProperty);
            }
            else
            {
                _ParentX = 0.00;
                _ParentY = 0.00;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        public void Play()
        {
            // ObjMedia has to be assigned before Play is called.
            _ObjMedia.Play();
        }
    }
}
