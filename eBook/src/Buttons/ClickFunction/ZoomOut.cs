/*
 * Zoom-out click handler: click forwards straight to CalvaVo.btnZoomOut_Click on the shared
 * PlayFunction view, so the zoom logic itself lives there.
 */
#region 引用
using System.Windows.Controls;
using eBook.Model;
using System.Windows;
using ImageTools;
using ImageTools.IO.Png;
using Microsoft.Expression.Interactivity;
using Microsoft.Expression.Interactivity.Core;
using eBook.WebService;
using eBook.Sync;
using eBook.Control;

using eBook.Utility;
using System.Xml.Serialization;
#endregion

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 缩小按钮的业务逻辑
    /// </summary>
    public class ZoomOut : ButtonClick
    {
        public void click()
        {
            Model.PlayFunction.CalvaVo.btnZoomOut_Click();
        }
    }
}
