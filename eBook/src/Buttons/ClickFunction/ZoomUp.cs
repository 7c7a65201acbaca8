/*
 * Zooms in on click by calling UpZoom on the CalvaVo held by PlayFunction. The class keeps no
 * state of its own.
 */
using System.Windows.Controls;
using System.Windows.Browser;
using eBook.Utility;
using System.Windows;
using eBook.WebService;
using eBook.Control;
using eBook.Resources;
using eBook.Model;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace eBook.Buttons.ClickFunction
{
    public class ZoomUp : ButtonClick
    {
        #region ButtonClick 成员

        public void click()
        {
            eBook.Model.PlayFunction.CalvaVo.UpZoom();
        }

        #endregion
    }

}
