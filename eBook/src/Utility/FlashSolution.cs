/*
 * Controls a Flash object hosted in the surrounding web page by calling named JavaScript functions
 * through HtmlPage.Window.Invoke. Showing, sourcing and placing the object do nothing until
 * AllowFlashStart sets enbaleFlashtoShow, and the last visibility and rectangle sent are cached,
 * so a repeated request skips the browser call. In Safari mode, SetFlashSource and
 * SetFlashRectangle only record their latest arguments and start a 200 ms timer. Once 500 ms pass
 * without a new call, the tick replays the rectangle and then the source through the normal path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using eBook.Model;

namespace eBook.Utility
{
    public static class FlashSolution
    {
        /// <summary>
        /// Log所有呼叫Javascript動作
        /// </summary>
        /// <param name="cmddescription"></param>
        static void log(string cmddescription)
        {
            bool flag = true;
            if (flag)
            {
                // Time elapsed since the previous logged call; previousCmdtime then moves to now.
                TimeSpan ts = DateTime.Now - previousCmdtime;
                previousCmdtime = DateTime.Now;
            }
        }

        /// <summary>
        /// 初始化Flash物件
        /// </summary>
        public static void InitializeFlashObject()
        {
            // While enbaleFlashtoShow is still false these calls change nothing, except that in
            // Safari mode the rectangle is queued.
            log("InitializeFlashObject()");
            SetFlashVisible(1, false);
            SetFlashRectangle(1, 10, 10, 10, 10);
            SetFlashVisible(1, true);
            SetFlashVisible(1, false);
        }

        /// <summary>
        /// 設定Flash播放物件來源檔案路徑，Load Flash時使用
        /// </summary>
        /// <param name="flashFile">Flash 檔案的Uri位址，完整路徑</param>
        public static void SetFlashSource(int flashId, string flashFile)
        {
            #region for Safari
            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
            {
                // Each call refreshes the timestamp, so the replay waits until calls have stopped
                // for 500 ms.
                timeStampForSafari = DateTime.Now;
                if (!EnableFlashActionInSafari)
                {
                    // Pending values are reset when a burst starts and after its replay, so each
                    // burst keeps just its last value.
                    if (!DTimerForSafari.IsEnabled)
                    {
                        flashobjSourceForSafari = string.Empty;
                        EnableFlashActionInSafari = false;
                        DTimerForSafari.Tick -= new EventHandler(DTimerForSafari_Tick);
                        DTimerForSafari.Tick += new EventHandler(DTimerForSafari_Tick);
                        DTimerForSafari.Start();
                    }
                    flashobjSourceForSafari = flashFile;
                    return;
                }
            }
            #endregion

           
            // Showing goes through SetFlashVisible, which records the state; changeFlash is then
            // invoked with "a" and then with the file, both for the same id.
            if (enbaleFlashtoShow)
            {
                log("SetFlashSource() 設定Flash播放物件來源檔案 " + flashFile);
                SetFlashVisible(1, true);
                FlashVisibility[flashId - 1] = true;
                HtmlPage.Window.Invoke("changeFlash",new object[]{"a",flashId});
                HtmlPage.Window.Invoke("changeFlash", new object[] { flashFile, flashId });
                SetFlashVisible(1, true);
            }
        }

        /// <summary>
        /// Pending Safari arguments, cleared after each replay; the tick replays only a non-zero
        /// rectangle and a non-empty source.
        /// </summary>
        private static Rect flashobjRectForSafari = new Rect();
        private static string flashobjSourceForSafari = string.Empty;

        private static DateTime timeStampForSafari = DateTime.Now;
        /// <summary>
        /// Ticks every 200 ms; the tick itself decides when the 500 ms quiet period has passed.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer DTimerForSafari = new System.Windows.Threading.DispatcherTimer() { Interval = new TimeSpan(0,0,0,0,200) };
        private static bool EnableFlashActionInSafari = false;

        /// <summary>
        /// Safari異步到第一個Slice之後，先等500Millisecond，如果還有新到來的Flash Action，就Release EnableFlashActionInSafari
        /// 執行新來的Flash Action，否則執行Safari異步到第一個Slice的Flash Action
        /// </summary>
        static void DTimerForSafari_Tick(object sender, EventArgs e)
        {
            // Example: with calls at 0 and 300 ms, the replay happens on the first tick more than
            // 500 ms after the call at 300 ms. The flag is raised just for the replay, so the
            // calls below take the normal path instead of queuing again, and it is lowered
            // afterwards so later calls queue.
            if ((DateTime.Now - timeStampForSafari).TotalMilliseconds > 500)
            {
                EnableFlashActionInSafari = true;
                (sender as System.Windows.Threading.DispatcherTimer).Stop();
                if (!flashobjRectForSafari.Equals(new Rect(0, 0, 0, 0)))
                {
                    SetFlashRectangle(1, flashobjRectForSafari.Width, flashobjRectForSafari.Height, flashobjRectForSafari.Left, flashobjRectForSafari.Top);
                }
                if (!string.IsNullOrEmpty(flashobjSourceForSafari))
                {
                    SetFlashSource(1, flashobjSourceForSafari);
                }
                flashobjRectForSafari = new Rect(0, 0, 0, 0);
                flashobjSourceForSafari = string.Empty;

                EnableFlashActionInSafari = false;
            }
        }
        /// <summary>
        /// 設定Flash播放物件大小與位置
        /// </summary>
        /// <param name="width">物件寬度</param>
        /// <param name="height">物件高度</param>
        /// <param name="left">物件位置的左邊坐標</param>
        /// <param name="top">物件位置的上方坐標</param>
        public static void SetFlashRectangle(int flashId, double width, double height, double left, double top)
        {

            #region for Safari
            // Queues only the latest rectangle, in the same way that SetFlashSource queues the
            // source.
            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Safari)
            {
                timeStampForSafari = DateTime.Now;
                if (!EnableFlashActionInSafari)
                {
                    if (!DTimerForSafari.IsEnabled)
                    {
                        flashobjRectForSafari = new Rect(0, 0, 0, 0);
                        EnableFlashActionInSafari = false;
                        DTimerForSafari.Tick -= new EventHandler(DTimerForSafari_Tick);
                        DTimerForSafari.Tick += new EventHandler(DTimerForSafari_Tick);
                        DTimerForSafari.Start();
                    }
                    flashobjRectForSafari = new Rect(left, top,width, height);
                    return;
                }
            }
            #endregion

            if (enbaleFlashtoShow)
            {
                // A NaN in any argument, or a rectangle equal to the last one sent, is skipped, so
                // only real changes reach the page.
                if (!double.IsNaN(width) && !double.IsNaN(height) && !double.IsNaN(left) && !double.IsNaN(top))
                {
                    if (width != previousRectangleofFlash.Width || height != previousRectangleofFlash.Height || left != previousRectangleofFlash.X || top != previousRectangleofFlash.Y)
                    {
                        log("SetFlashRectangle() 設定Flash播放物件的大小與位置 " + width + " : " + height + " : " + left + " : " + top);
                        HtmlPage.Window.Invoke("SetFlashSize", new object[] { flashId, width, height });
                        // Top is offset by the plugin content height: top 50 with a content height
                        // of 600 is sent as -550, and GetFlashObjectPosition adds the height back
                        // to get 50.
                        HtmlPage.Window.Invoke("SetFlashPosition", new object[] { flashId, left, top - Application.Current.Host.Content.ActualHeight });
                        previousRectangleofFlash = new Rect(left, top, width, height);
                    }
                }
            }
        }

        private static DateTime previousCmdtime = DateTime.Now;
        /// <summary>
        /// Tracked visibility per flash id, stored at index id - 1; the list holds one entry, for
        /// id 1.
        /// </summary>
        static List<bool> FlashVisibility = new List<bool>() { false };
        /// <summary>
        /// The last rectangle sent to the page; it starts at 0,0,0,0, so a first request for
        /// exactly that rectangle is skipped.
        /// </summary>
        static Rect previousRectangleofFlash = new Rect();
        private static bool enbaleFlashtoShow = false;

        public static void SetFlashVisible(int flashId, bool isvisible)
        {
            if (enbaleFlashtoShow)
            {
                try
                {
                    // Returns early when the requested state is already recorded, so showflash or
                    // hideflash is invoked only on a change. If Invoke throws, the error is logged
                    // and the recorded state is left as it was.
                    if (FlashVisibility[flashId - 1] == isvisible)
                        return;
                    log("SetFlashVisible() 設定Flash播放物件可視性 " + isvisible);
                    (HtmlPage.Window).Invoke(isvisible ? "showflash" : "hideflash", new object[]{
                            flashId
                        });
                    FlashVisibility[flashId - 1] = isvisible;
                }
                catch (Exception ex) { Utilities.Log(ex.Message + ex.StackTrace); }
            }
        }

        /// <summary>
        /// 設定Flash物件開始播放
        /// </summary>
        public static void SetFlashPlay(int flashId)
        {
            log("SetFlashPlay() 設定Flash播放物件開始播放");
            (HtmlPage.Window).Invoke("PlayFlashMovie", new object[]{
                            flashId
                });
        }

        /// <summary>
        /// 設定Flash物件停止播放
        /// </summary>
        public static void SetFlashStop(int flashId)
        {
            log("SetFlashStop()");
            try
            {
                (HtmlPage.Window).Invoke("StopFlashMovie", new object[]{
                            flashId
                        });
            }
            catch (Exception ex) { Utilities.Log(ex.Message + ex.StackTrace); }
        }

        /// <summary>
        /// 取得Flash物件大小，單位：Pixel
        /// </summary>
        /// <returns>Flash物件大小</returns>
        public static Size GetFlashObjectSize(int flashId)
        {
            // The page returns CSS lengths such as "320px"; the suffix is stripped and the number
            // is parsed with the app's culture.
            log("GetFlashObjectSize() 取得Flash播放物件大小");
            double w = 0;
            double h = 0;
            string width = "";
            string height = "";
            width = ((string)HtmlPage.Window.Invoke("GetFlashObjectWidth", new object[]{
                            flashId
                        })).Replace("px", "");
            height = ((string)HtmlPage.Window.Invoke("GetFlashObjectHeight", new object[]{
                            flashId
                        })).Replace("px", "");
               
            w = double.Parse(width, PlayFunction.CurrentCultureInfo);
            h = double.Parse(height, PlayFunction.CurrentCultureInfo);
            Size size = new Size(w, h);
            return size;
        }

        /// <summary>
        /// 取得Flash物件位置坐標
        /// </summary>
        /// <returns>Flash物件位置坐標</returns>
        public static Point GetFlashObjectPosition(int flashId)
        {
            log("GetFlashObjectPosition() 播放物件位置");
            double l = 0;
            double t = 0;
            string left = "";
            string top = "";

            left = ((string)HtmlPage.Window.Invoke("GetFlashObjectLeft", new object[]{
                            flashId
                        })).Replace("px", "");
            top = ((string)HtmlPage.Window.Invoke("GetFlashObjectTop", new object[]{
                            flashId
                        })).Replace("px", "");
            // Adds back the content height that SetFlashRectangle subtracts, so a value read here
            // can be passed straight to SetFlashRectangle.
            l = double.Parse(left, PlayFunction.CurrentCultureInfo);
            t = double.Parse(top, PlayFunction.CurrentCultureInfo) + Application.Current.Host.Content.ActualHeight;
            Point point = new Point(l, t);
            return point;
        }

        /// <summary>
        /// 縮放Flash物件大小
        /// </summary>
        /// <param name="scale">縮放比例</param>
        public static void SetFlashScale(int flashId, double scale)
        {
            log("SetFlashScale() 播放物件尺寸縮放");
            double w = 0;
            double h = 0;
            double l = 0;
            double t = 0;
            var flashId1 = 1;
            // Size and position are always read from object 1, whatever flashId is; the scaled
            // size is then applied to flashId at the same position. For example, 400 by 300 at
            // scale 0.5 becomes 200 by 150.
            Size size = GetFlashObjectSize(flashId1);
            Point point = GetFlashObjectPosition(flashId1);
            w = size.Width * scale;
            h = size.Height * scale;
            l = point.X;
            t = point.Y;
            SetFlashRectangle(flashId, w, h, l, t);
        }

        /// <summary>
        /// 暫時停止並隱藏Flash物件
        /// </summary>
        public static void TempHideAndStopAllFlash()
        {
            // Calls hideflash directly rather than through SetFlashVisible, so FlashVisibility
            // still says visible and TempStoppedFlashGo can restore the object.
            log("TempHideAndStopAllFlash() 暫時停止並隱藏所有Flash播放物件");
            bool isVisible = false;
            SetFlashStop(1);
            HtmlPage.Window.Invoke(isVisible ? "showflash" : "hideflash", new object[]{
                            1
                        });
        }

        /// <summary>
        /// 解除暫時停止Flash物件播放的封印
        /// </summary>
        public static void TempStoppedFlashGo(int flashId)
        {
            // Resumes and shows object 1 only if its recorded visibility is still true;
            // TempHideAndStopAllFlash leaves that flag untouched, while hiding through
            // SetFlashVisible clears it.
            if (FlashVisibility[flashId - 1])
            {
                log("TempStoppedFlashGo() 解除暫時停止Flash物件播放的封印");
                SetFlashPlay(1);
                bool isVisible = true;
                HtmlPage.Window.Invoke(isVisible ? "showflash" : "hideflash", new object[]{
                            1
                        });
            }
        }

        /// <summary>
        /// 清除與停止畫面上所有Flash播放物件
        /// </summary>
        public static void ClearFlashObjects()
        {
            // Hiding goes through SetFlashVisible, so when showing is enabled the recorded state
            // becomes hidden and TempStoppedFlashGo will not bring the object back.
            log("ClearFlashObjects() 清除與停止畫面上所有Flash播放物件");
            var flashId1 = 1;
            SetFlashStop(flashId1);
            SetFlashVisible(flashId1, false);
        }

        //可允許Flash物件可以露臉
        public static void AllowFlashStart()
        {
            // A one-way switch: nothing in this class sets it back to false.
            enbaleFlashtoShow = true;
        }

        public static void ClearFlash()
        {
        }
    }
}
