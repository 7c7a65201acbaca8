/*
 * Inserts a screen capture in two steps. A click sends the ScreenShotInRegion command through
 * MyScriptableManagedType. The reply arrives later as a ScreenShotInRegionResult notification,
 * whose base64 image is decoded and inserted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using static eBook.Model.PlayFunction;
using eBook.Utility;
using SocketLibrary;
using System.Collections.Generic;

// 插入一张图片到eBook
namespace eBook.Buttons.ClickFunction
{
    public class ScreenCaptureViaWPF : ButtonClick
    {
        public ScreenCaptureViaWPF()
        {
            NotificationCenter.defaultCenter.registObserver(this, this.ScreenShotInRegionResult, "ScreenShotInRegionResult");
        }

        ~ScreenCaptureViaWPF()
        {
            NotificationCenter.defaultCenter.removeAllObserver(this);
        }

        public void click()
        {
            MyScriptableManagedType.CommandToWPF("ScreenShotInRegion", null);
        }

        private void ScreenShotInRegionResult(object o, Dictionary<string, object> dictionary)
        {
            // Expects the ObjectBase64String key: a missing key throws from the indexer, and
            // Convert.FromBase64String throws on a null or malformed string.
            string base64String = dictionary["ObjectBase64String"] as string;
            Image mb = Base64.ByteArrayToImage(Convert.FromBase64String(base64String));
            PlayFunction.InsertPicture(mb);
        }
    }
}
