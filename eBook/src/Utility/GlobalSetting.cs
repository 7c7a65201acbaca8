/*
 * Holds application-wide state in static fields, such as status flags, watermark options and the
 * current quiz, exam, course and class. Each instance also holds a zoom transform whose scale and
 * center raise PropertyChanged, so bound views follow changes. ContentZoom writes both scales
 * through the notifying setters, then stops or resumes the Flash animations depending on whether
 * the resulting scale is 1. GetLocalizationString reads localized text for the current UI culture.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Resources;
using System.Threading;
using System.Xml.Linq;
using Enums = eBook.Utility.Enums;
using System.Windows;
using eBook.Model;

#endregion

namespace eBook.Utility
{
    public class GlobalSetting : INotifyPropertyChanged
    {
        public static int VersionControl;

        /// <summary>
        /// The isolated store is opened once, when the class is first used, and every caller shares
        /// it.
        /// </summary>
        public static IsolatedStorageFile eBookIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
        public static bool isPrinting = false;
        public static Dictionary<DefaultMotherboard, ImageSection> dic = new Dictionary<DefaultMotherboard, ImageSection>();
        public static bool isExporting = false;
        public static bool isLogin = false;

        /// <summary>
        /// These fields are static, so there is one value for the whole application; this class
        /// only declares them and never assigns them.
        /// </summary>
        public static string CenterWatermark;
        public static string Watermark;
        public static string meetingHubAccount = string.Empty;
        public static Dictionary<string, object> ExternalInformation;
        public static Enums.QuizType CurrentQuizType;
        public static XElement CurrentQuestion;
        public static string CurrentQuestionUrl;
        public static string CurrentExamId;
        public static string CourseID;
        public static string ClassID;

        /// <summary>
        /// A zero scale means unset; the ScaleX and ScaleY getters turn it into 1.
        /// </summary>
        private double scaleX;
        private double scaleY;
        private double centerX;
        private double centerY;
        /// <summary>
        /// ZoomInterval exposes this step read-only, and nothing in this class changes it.
        /// </summary>
        private double zoomInterval = 0.05;
        /// <summary>
        /// Static, so unlike the scale and center fields it is shared by every instance.
        /// </summary>
        private static bool isDraging = false;

        public GlobalSetting()
        {
            
        }

        public static bool IsDraging
        {
            get { return isDraging; }
            set { isDraging = value; }
        }
        
        /// <summary>
        /// ContentZoom uses these when called with rate 0; they raise no notification themselves,
        /// but the values are copied through the notifying ScaleX and ScaleY setters.
        /// </summary>
        public double DefaultScaleX { get; set; }
        public double DefaultScaleY { get; set; }
        public double DefaultGridTranslateTransformX { get; set; }
        public double DefaultGridTranslateTransformY { get; set; }

        /// <summary>
        /// Any nonzero rate is applied to both axes, so zoom stays uniform. For example, rate 1.5
        /// sets both scales to 1.5, which differs from 1, so Flash is hidden. With rate 0 and
        /// defaults never set, both scales become 0, the getters read them back as 1, and Flash
        /// resumes.
        /// </summary>
        public void ContentZoom(double rate)
        {
            if (rate != 0)
            {
                ScaleX = rate;
                ScaleY = rate;
            }
            else
            {
                ScaleX = DefaultScaleX;
                ScaleY = DefaultScaleY;
            }
            
            // The resulting scales decide the branch, so restoring defaults of 1 shows the animations.
            if (Math.Abs(ScaleX - 1) > 0.0001 || Math.Abs(ScaleY - 1) > 0.0001)
                FlashSolution.TempHideAndStopAllFlash();     //flash临时停止，且隐藏
            else
            {
                // Animations resume when the scale is 1 up to rounding, so the small error left by
                // repeated steps still counts as normal scale.
                FlashSolution.TempStoppedFlashGo(1);    //flash继续执行
                // These run only on the normal-scale path, after the animations have been told to
                // continue.
                PlayFunction.CalvaVo.FlashRefreshMethod(false);
                PlayFunction.CalvaVo.MakeBookFlipShift(0, 0);
            }
    
        }

        public double ZoomInterval
        {
            get { return zoomInterval; }
        }

        public double ScaleX
        {
            get
            {
                // A new instance reads 1 here, and the 1 is written back, so an explicit 0 also
                // reads as unzoomed.
                if (scaleX == 0)
                    scaleX = 1;
                return scaleX;
            }
            set
            {
                // Notification is raised even when the new value equals the old one.
                scaleX = value;
                NotifyPropertyChanged("ScaleX");
            }
        }

        public double ScaleY
        {
            get
            {
                if (scaleY == 0)
                    scaleY = 1;
                return scaleY;
            }
            set
            {
                scaleY = value;
                NotifyPropertyChanged("ScaleY");
            }
        }

        public double CenterX
        {
            get { return centerX; }
            set { centerX = value; NotifyPropertyChanged("CenterX");}
        }

        public double CenterY
        {
            get { return centerY; }
            set { centerY = value; NotifyPropertyChanged("CenterY"); }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When no handler is attached, nothing is raised.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Get localized strings
        /// </summary>
        public static string GetLocalizationString(string str)
        {
            // A new ResourceManager is built on each call. If the key is missing for the current
            // UI culture and its fallbacks, GetString returns null.
            var resourceManager = new ResourceManager("eBook.Resources.Localization", typeof(Resources.Localization).Assembly);
            var currentUiCulture = Thread.CurrentThread.CurrentUICulture;

            return resourceManager.GetString(str, currentUiCulture);
        }

        /// <summary>
        /// 角色
        /// </summary>
        public static Enums.UserRole UserRole = Enums.UserRole.Teacher;

        /// <summary>
        /// 水印样式
        /// </summary>
        public static string WatermarkType = string.Empty;

        /// <summary>
        /// 水印的水平位置
        /// </summary>
        public static string WatermarkHorizontalAlignment = "Right";

        /// <summary>
        /// 水印的垂直位置
        /// </summary>
        public static string WatermarkVerticalAlignment = "Top";
    }
}
