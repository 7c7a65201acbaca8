/*
 * Shows a stored screenshot as the grid's background only while the page it was taken from is on
 * screen. setImage decodes the bytes and records the page, while resumeImage reapplies the cached
 * bitmap without new bytes. Both hide the grid when checkPageValid fails or no bitmap exists.
 * checkPageValid compares the page with the two pages of the current sheet in Presentation2 mode
 * and with the current slice index otherwise.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace eBook.Model
{
    public class ScreenShotGridView : Grid
    {
        public BitmapImage currentBitmapImage;
        public double thiswidth = 0;
        public double thisheight = 0;
        /// <summary>
        /// Page the screenshot belongs to; it stays -1 until setImage is called.
        /// </summary>
        public int shotPage = -1;
        /// <summary>
        /// One brush is kept for the grid's lifetime; only its ImageSource changes.
        /// </summary>
        private ImageBrush imageBrush = new ImageBrush();
        //======================================================================
        public ScreenShotGridView()
        {
            // Reassigns the shared brush as the Background on every layout pass.
            this.LayoutUpdated += new EventHandler(OnLayoutUpdated);
        }
        //======================================================================
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            this.Background = imageBrush;
        }
        //======================================================================
        public void setImage(int shotPage, byte[] img)
        {
            this.shotPage = shotPage;
            // Null bytes clear the cached bitmap, which hides the grid below.
            if (img != null)
            {
                // Decodes the bytes into a new BitmapImage that replaces any earlier one.
                using (MemoryStream ms = new MemoryStream(img, 0, img.Length))
                {
                    currentBitmapImage = new BitmapImage();
                    currentBitmapImage.SetSource(ms);
                    ms.Close();
                }
            }
            else
            {
                currentBitmapImage = null;
            }
            if (!checkPageValid())
            {
                imageBrush.ImageSource = null;
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (currentBitmapImage == null)
                {
                    imageBrush.ImageSource = null;
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    imageBrush.ImageSource = currentBitmapImage;
                    this.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        //======================================================================
        public void resumeImage()
        {
            if (!checkPageValid())
            {
                imageBrush.ImageSource = null;
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (currentBitmapImage == null)
                {
                    imageBrush.ImageSource = null;
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    imageBrush.ImageSource = currentBitmapImage;
                    this.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        //======================================================================
        private bool checkPageValid()
        {
            if (PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation2)
            {
                // sheetToIndex is called with the current sheet index before the left and right
                // page indexes are read.
                int sheetindex = PlayFunction.CalvaVo.getSheetindex();
                PlayFunction.CalvaVo.sheetToIndex(sheetindex);
                if (PlayFunction.CalvaVo.SheetLeftPageIndex == shotPage || PlayFunction.CalvaVo.SheetRightPageIndex == shotPage)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Outside Presentation2, only the current slice index is compared.
                if (shotPage == PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        //======================================================================
    }
}
