/*
 * Presentation image section with drawing on the image turned off. When it is created with a slice
 * type, loading and every size change call FlashRefreshMethod(false) on PlayFunction.CalvaVo, but
 * only while PlayFunction.OpMode is Presentation2.
 */
using System.Xml.Linq;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Input;
using eBook.Utility;
using eBook.WebService;
using System.Windows.Ink;



namespace eBook.Model
{
    /// <summary>
    ///目前是做在合併教材上,讓 slice 可以共用
    /// </summary>
    public class PresentationImageSection : ImageSection, ISection
    {
        public PresentationImageSection(string _sliceType)
        {
            _procedureSliceType = _sliceType;
            // Drawing on the image is disabled for every section made by this constructor.
            this.CanDrowOnImageSection = false;

            this.Loaded += new RoutedEventHandler(PresentationImageSection_Loaded);
            this.SizeChanged += new SizeChangedEventHandler(PresentationImageSection_SizeChanged);
        }

        private void RefresFlash()
        {
            // In any other mode the refresh does nothing, so load and resize events have no
            // effect.
            if (PlayFunction.OpMode == OperationMode.Presentation2 )//DS 教材
            {
                //* 呼叫js函式來移動flash
                PlayFunction.CalvaVo.FlashRefreshMethod(false );
            }
        }

        void PresentationImageSection_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefresFlash();
        }

        void PresentationImageSection_Loaded(object sender, RoutedEventArgs e)
        {
            RefresFlash();
        }


        public PresentationImageSection(XElement el)
        {
            // This path hooks neither Loaded nor SizeChanged, so sections loaded from XML never
            // refresh Flash.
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
