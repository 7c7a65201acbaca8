/*
 * An image section for practice slices. The slice-type constructor turns drawing off and, on load
 * and on every resize, refreshes the Flash content through PlayFunction.CalvaVo, but only while
 * the operation mode is Practice. The XElement constructor only loads from XML and registers
 * neither handler.
 */
using System.Xml.Linq;

namespace eBook.Model
{
	public class PracticeImageSection : ImageSection, ISection
	{

        public PracticeImageSection(string _sliceType)
		{
            _procedureSliceType = _sliceType;
            CanDrowOnImageSection = false;
            this.Loaded += new System.Windows.RoutedEventHandler(PresentationImageSection_Loaded);
            this.SizeChanged += new System.Windows.SizeChangedEventHandler(PresentationImageSection_SizeChanged);
        }

        private void RefresFlash()
        {
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Practice)
            {
                PlayFunction.CalvaVo.FlashRefreshMethod(false);
            }
        }
        
        private void PresentationImageSection_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            RefresFlash();
        }

        private void PresentationImageSection_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            RefresFlash();
        }

        public PracticeImageSection(XElement el)
        {
			LoadXML(el);
        }
    }
}
