/*
 * Preview keyboard section that stores its slice type. Initial copies the parent's Canvas left,
 * top, width and height into the inherited parent fields, and Play starts the inherited media
 * object.
 */
using System;
using System.Windows.Controls;
using eBook.Model;

namespace eBook.Model
{
    public class PreviewLightableKeyboardSection : LightableKeyboardSection, ISection                                          
    {

        public PreviewLightableKeyboardSection(String _sliceType)
        {
            _procedureSliceType = _sliceType;
        }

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
                // With no parent the section is laid out against the whole motherboard at origin
                // (0,0).
                _ParentX = 0;
                _ParentY = 0;
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }


        public void Play()
        {
            _ObjMedia.Play();
        }

    }
}
