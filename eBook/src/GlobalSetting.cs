/*
 * Holds zoom state for data binding: ScaleX, ScaleY, CenterX and CenterY raise PropertyChanged
 * when set. ContentZoom applies one rate to both scales, or restores the default scales when the
 * rate is 0. Alongside this are static members shared across the application: the user's isolated
 * storage store, a dragging flag and a localization lookup by key.
 */
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Resources;
using System.Globalization;
using System.Threading;
using eBook.Resources;

namespace eBook
{
    /// <summary>
    /// 使用在畫面zoom的設定值
    /// </summary>
    public class GlobalSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// The store is opened once, when the class is first used, and is then shared by every
        /// caller.
        /// </summary>
        public static IsolatedStorageFile eBookIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
        private static bool isDraging = false;
        /// <summary>
        /// Zoom step exposed read-only through ZoomInterval; nothing in this class applies it.
        /// </summary>
        private double zoomInterval = 0.05;
        public static int VersionControl { get; set; }

        public static bool IsDraging
        {
            get { return isDraging; }
            set { isDraging = value; }
        }

        public double DefaultScaleX { get; set; }

        public double DefaultScaleY { get; set; }

        public double DefaultGridTranslateTransformX { get; set; }
        public double DefaultGridTranslateTransformY { get; set; }

        public void ContentZoom(double rate)
        {
            // ContentZoom(1.5) sets both scales to 1.5, while ContentZoom(0) copies DefaultScaleX
            // and DefaultScaleY, which read back as 1 if they were left at 0.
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
        }

        public double ZoomInterval
        {
            get { return zoomInterval; }
        }

        private double scaleX;
        public double ScaleX
        {
            get
            {
                // An unset or zero scale reads as 1, and the getter stores that 1 without raising
                // PropertyChanged.
                if (scaleX == 0)
                    scaleX = 1;
                return scaleX;
            }
            set
            {
                scaleX = value;
                NotifyPropertyChanged("ScaleX");
            }
        }

        private double scaleY;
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

        private double centerX;
        public double CenterX
        {
            get { return centerX; }
            set
            {
                centerX = value;
                NotifyPropertyChanged("CenterX");
            }
        }

        private double centerY;
        public double CenterY
        {
            get { return centerY; }
            set
            {
                centerY = value;
                NotifyPropertyChanged("CenterY");
            }
        }


        #region INotifyPropertyChanged 成員

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 取得在地化字串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetLocalizationString(string str)
        {
            // Each call builds a new ResourceManager and looks the key up in the current UI
            // culture; an unknown key yields null.
            ResourceManager resource = new ResourceManager("eBook.Resources.Localization", typeof(Localization).Assembly);
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            return resource.GetString(str, culture);
        }

    }
}
