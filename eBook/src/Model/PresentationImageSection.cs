/*
 * An ImageSection for picture-book layouts. The slice-type constructor turns off drawing on the
 * section. When the section loads or resizes in Presentation2 mode, it calls
 * FlashRefreshMethod(false) on PlayFunction.CalvaVo. The XElement constructor only runs LoadXML.
 */
using System.Windows.Input;
using System.Windows;
using System.Xml.Linq;
using eBook.Utility;
using ImageTools;
using FJ.Core;

namespace eBook.Model
{
    /// <summary>
    /// 此類別為繪本版面使用
    /// </summary>
    public class PresentationImageSection :  ImageSection, ISection
    {
        public PresentationImageSection(string _sliceType)
        {
            _procedureSliceType = _sliceType;
            // Sections built from a slice type cannot be drawn on.
            CanDrowOnImageSection = false;
        }

        /// <summary>
        /// 20160621
        /// </summary>
        private void RefresFlash()
        {
            // In every other operation mode, the load and resize handlers do nothing.
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation2)
            {
                PlayFunction.CalvaVo.FlashRefreshMethod(false);
            }
        }

        private void PresentationImageSection_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefresFlash();
        }

        private void PresentationImageSection_Loaded(object sender, RoutedEventArgs e)
        {
            RefresFlash();
        }

        public PresentationImageSection(XElement el)
        {
            // Only LoadXML runs here. The slice type and the drawing flag are not set by this
            // constructor.
            LoadXML(el);
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
        }
    }
}
