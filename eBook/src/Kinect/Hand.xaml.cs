/*
 * An on-screen hand cursor that shows a click as it charges up. Each call to counting moves
 * forward through a list of frames, and after a set number of calls the hand counts as clicked.
 * normal resets to the first frame, and Update raises OnMove for listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace eBook.Kinect
{
    public partial class Hand : UserControl
    {
         private List<BitmapImage> imageList = new List<BitmapImage>();
        /// <summary>
        /// Number of counting calls needed before a click fires. It is independent of how many
        /// frames are loaded.
        /// </summary>
        private int maxCount = 40;
        private int count = 0;
        public System.EventHandler OnMove;
        private bool isclick = false;
        public bool isClick
        {
            get { return isclick; }
            set { isclick = value; }
        }

        private UIElement clickelement;
        public UIElement clickElement
        {
            get { return clickelement; }
            set { clickelement = value; }
        }
        public Hand()
        {
            InitializeComponent();
        }
        
        public void setImage(BitmapImage image)
        {
            imageList.Add(image);
        }

        public void normal()
        {
            // With no frames loaded, nothing is reset, including count and isclick.
            if (imageList.Count > 0)
            {
                image.Source = imageList[0];
                count = 0;
                isclick = false;
            }
        }

        public bool counting()
        {
            count++;
            if (count < maxCount)
            {
                // The frame is chosen by progress: with 8 frames and count 10, 10 / 40 × 8 = 2
                // gives imageList[2]. The index stays below the frame count while count <
                // maxCount, but at least one frame must be loaded.
                image.Source = imageList[(int)((double)(count) / maxCount * imageList.Count)];
                return false;
            }
            else
            {
                // count is not reset here, so every later call also returns true until normal is
                // called.
                isclick = true;
                return true;
            }
        }
        public void Update()
        {
            if (OnMove != null)
                OnMove(this, EventArgs.Empty);
        }
    }
}
