/*
 * Drives Flash objects embedded in the host HTML page from Silverlight by calling page script
 * functions through HtmlPage.Window.Invoke, addressing each object by a numeric id. Loading,
 * showing and placing objects are gated by a flag that stays false until AllowFlashStart runs, so
 * those calls do nothing before it. Play, stop, the size and position reads, and the temporary
 * hide and resume calls always reach the script. A list records the last visibility set for each
 * id, so TempHideAndStopAllFlash can hide object 1 without touching that record and
 * TempStoppedFlashGo can restore it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;

namespace eBook.Utility
{
    /// <summary>
    /// 處理Flash解決方案
    /// </summary>
    public static class FlashSolution
    {
        /// <summary>
        /// Holds a single entry that is read and written at index flashId - 1, so only id 1 has a
        /// slot. It changes only through SetFlashSource and SetFlashVisible.
        /// </summary>
        private static List<bool> FlashVisibility = new List<bool> { false };
        /// <summary>
        /// Checked by SetFlashSource, SetFlashRectangle and SetFlashVisible. It is set by
        /// AllowFlashStart and nothing in this class resets it.
        /// </summary>
        private static bool enbaleFlashtoShow = false;
        /// <summary>
        /// 初試化Flash物件，使得flash能到最上層
        /// </summary>
        public static void InitializeFlashObject()
        {
            // Every call here is gated, so nothing happens until AllowFlashStart has run. The show
            // followed by a hide leaves object 1 hidden and its record false.
            SetFlashVisible(1, false);
            SetFlashRectangle(1, 10, 10, 10, 10);
            SetFlashVisible(1, true);
            SetFlashVisible(1, false);
        }
        /// <summary>
        /// 載入Flash物件
        /// </summary>
        /// <param name="flashId">flash物件Id</param>
        /// <param name="flashFile">Flash檔路徑</param>
        public static void SetFlashSource(int flashId, string flashFile)
        {
            // Marks the id's slot visible, then calls "changeFlash" with the literal "a" before
            // the real file path. Object 1 is shown both before and after the swap.
            if (enbaleFlashtoShow)
            {
                SetFlashVisible(1, true);
                FlashVisibility[flashId - 1] = true;
                HtmlPage.Window.Invoke("changeFlash", "a", flashId);
                HtmlPage.Window.Invoke("changeFlash", flashFile, flashId);
                SetFlashVisible(1, true);
            }
        }
        /// <summary>
        /// 設定Flash大小遮罩
        /// </summary>
        /// <param name="flashId">Flash物件Id</param>
        /// <param name="width">寬度</param>
        /// <param name="height">高度</param>
        /// <param name="left">左邊位置</param>
        /// <param name="top">上邊位置</param>
        public static void SetFlashRectangle(int flashId, double width, double height, double left, double top)
        {
            if (enbaleFlashtoShow)
            {
                // If any of the four values is NaN, both script calls are skipped and the object
                // keeps its size and place.
                if ((!double.IsNaN(width)) && (!double.IsNaN(height)) && (!double.IsNaN(left)) && (!double.IsNaN(top)))
                {
                    HtmlPage.Window.Invoke("SetFlashSize", flashId, width, height);
                    // The top is shifted up by the host content height, and GetFlashObjectPosition
                    // adds that height back. With a host 600 high, a top of 50 is sent as -550 and
                    // is read back as 50.
                    HtmlPage.Window.Invoke("SetFlashPosition", flashId, left, top - Application.Current.Host.Content.ActualHeight);
                }
            }
        }
        /// <summary>
        /// 設定Flash可視性
        /// </summary>
        /// <param name="flashId">Flash物件Id</param>
        public static void SetFlashVisible(int flashId, bool isvisible)
        {
            if (enbaleFlashtoShow)
            {
                try
                {
                    // The record is updated only after the script call returns. Any exception from
                    // the call, or from an id without a list slot, is swallowed and leaves the
                    // record unchanged.
                    HtmlPage.Window.Invoke(isvisible ? "showflash" : "hideflash", flashId);
                    FlashVisibility[flashId - 1] = isvisible;
                }
                catch (Exception)
                { }
            }
        }
        /// <summary>
        /// 設定播放Flash
        /// </summary>
        /// <param name="flashId">Flash物件Id</param>
        public static void SetFlashPlay(int flashId)
        {
            HtmlPage.Window.Invoke("PlayFlashMovie", flashId);
        }
        /// <summary>
        /// 設定停止Flash
        /// </summary>
        /// <param name="flashId">Flash物件Id</param>
        public static void SetFlashStop(int flashId)
        {
            try
            {
                HtmlPage.Window.Invoke("StopFlashMovie", flashId);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 取得Flash物件大小
        /// </summary>
        /// <param name="flashId">Flash物件Id</param>
        public static Size GetFlashObjectSize(int flashId)
        {
            double width = 0, height = 0;
            string width1 = "", height2 = "";
            // The script result is cast to string and any "px" is stripped. double.Parse throws if
            // what remains is not a number.
            width1 = ((string)HtmlPage.Window.Invoke("GetFlashObjectWidth", flashId)).Replace("px", "");
            height2 = ((string)HtmlPage.Window.Invoke("GetFlashObjectHeight", flashId)).Replace("px", "");
            width = double.Parse(width1);
            height = double.Parse(height2);
            Size size = new Size(width, height);
            return size;
        }
        /// <summary>
        /// 取得Flash物件位置
        /// </summary>
        /// <param name="flashId">Flash物件Id</param>
        public static Point GetFlashObjectPosition(int flashId)
        {
            double left = 0, top = 0;
            string left1 = "", top2 = "";
            left1 = ((string)HtmlPage.Window.Invoke("GetFlashObjectLeft", flashId)).Replace("px", "");
            top2 = ((string)HtmlPage.Window.Invoke("GetFlashObjectTop", flashId)).Replace("px", "");
            left = double.Parse(left1);
            top = double.Parse(top2) + Application.Current.Host.Content.ActualHeight;
            Point position = new Point(left, top);
            return position;
        }
        /// <summary>
        /// 設定flash大小比例
        /// </summary>
        /// <param name="scale">比例</param>
        public static void SetFlashScale(int flashId, double scale)
        {
            double width = 0, height = 0;
            double left = 0, top = 0;
            // Size and position are read from object 1 whatever flashId is. Only the size scales,
            // so a 200 by 100 object at scale 1.5 becomes 300 by 150. Repeated calls compound,
            // because each one starts from the current size.
            Size flashSize = FlashSolution.GetFlashObjectSize(1);
            Point flashPosition = FlashSolution.GetFlashObjectPosition(1);
            FlashSolution.SetFlashRectangle(flashId, flashSize.Width * scale, flashSize.Height * scale, flashPosition.X, flashPosition.Y);
        }
        public static void TempHideAndStopAllFlash()
        {
            FlashSolution.SetFlashStop(1);
            bool isvisible = false;
            // Hides through the script directly rather than through SetFlashVisible, so the
            // recorded visibility survives and the gate flag is not checked.
            HtmlPage.Window.Invoke(isvisible ? "showflash" : "hideflash", 1);
        }
        public static void TempStoppedFlashGo(int flashId)
        {
            // Resumes only if the record says visible, and then plays and shows object 1 even when
            // another id was checked.
            if (FlashVisibility[flashId - 1])
            {
                FlashSolution.SetFlashPlay(1);
                bool isvisible = true;
                HtmlPage.Window.Invoke(isvisible ? "showflash" : "hideflash", 1);
            }
        }
        /// <summary>
        /// 清除Flash物件
        /// </summary>
        public static void ClearFlashObjects()
        {
            // The stop runs regardless of the gate, while the hide takes effect only after
            // AllowFlashStart.
            SetFlashStop(1);
            SetFlashVisible(1, false);
        }

        public static void AllowFlashStart()
        {
            enbaleFlashtoShow = true;
        }

        public static void ClearFlash()
        {
        }
    }

}
