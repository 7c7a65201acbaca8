/*
 * Defines three thin section types that attach existing section base classes to the ISection
 * interface and record the procedure slice type passed in by their callers. The two text sections
 * forward ISection.Name to the base Name property. The keyboard section adds Initial, which fills
 * its _Parent position and size fields, and Play, which starts its media object.
 */
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using eBook.Utility;

namespace eBook.Model
{
    public class PreviewTextSection : TextSection,ISection
    {
        public PreviewTextSection(string _sliceType)
            : base()
        {
            // Stores the caller's slice type string in the base field, since the parameterless
            // base constructor does not receive it.
            this._procedureSliceType = _sliceType;
        }
        /// <summary>
        /// The element is not read, so only the base defaults apply.
        /// </summary>
        public PreviewTextSection(XElement el)
            : base()
        {
        }
        #region ISection Members

        string ISection.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion
    }


    public class PresentationLightableKeyboardSection : LightableKeyboardSection, ISection
    {
        public PresentationLightableKeyboardSection(string _sliceType)
            : base()
        {
            this._procedureSliceType = _sliceType;
        }

        /// <summary>
        /// Copies the parent's Canvas left, top, width and height. Without a parent it uses origin
        /// 0,0 and the motherboard dimensions from the play settings.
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
                _ParentWidth = PlayFunction.PlayControlProperty.MotherboardWidth;
                _ParentHeight = PlayFunction.PlayControlProperty.MotherboardHeight;
            }
        }

        public void Play()
        {
            // Delegates to the media object; nothing here checks whether it was set.
            _ObjMedia.Play();
        }
    }


    public class PracticeTextSection : TextSection, ISection
    {
        public PracticeTextSection()
            : base()
        {
        }

        public PracticeTextSection(string _sliceType)
            : base()
        {
            this._procedureSliceType = _sliceType;
        }
        public PracticeTextSection(XElement el)
            : base()
        {
        }
        #region ISection Members

        string ISection.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion
    }
}
