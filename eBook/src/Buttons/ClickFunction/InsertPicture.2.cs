/*
 * Lets the user pick one jpg, png, gif or wmv file and inserts it into the page through
 * PlayFunction, except in practice mode. The last three characters of the file name choose the
 * route. Videos and still pictures are passed the path string recovered in the try block, and GIFs
 * are passed an open read stream.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using eBook.Resources;
using eBook.Model;
using System.IO.IsolatedStorage;
using System.IO;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 24 Insert picture to canvas.
    /// </summary>
    public class InsertPicture : ButtonClick
    {
        #region IButtonClick Members

        /// <summary>
        /// 插入圖片in A+播
        /// </summary>
        public void click()
        {
            // In Practice mode the click returns at once and no dialog opens.
            if (PlayFunction.OpMode == OperationMode.Practice)
            {
                return; //練習中不可使用
            }
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "支援的多媒體檔案類型檔(*.jpg;*.png;*.gif;*.wmv)|*.jpg;*.png;*.gif;*.wmv";
            dlg.FilterIndex = 1;
            dlg.Multiselect = false;

            bool? userClickedOK = dlg.ShowDialog();
            String path;
            String pathResult = "";
            try
            {
                dlg.File.CopyTo("C:\\1.jpg");
            }
            catch (Exception ex)
            {
                // pathResult stays empty unless the copy throws; in that case it is taken from the
                // exception message.
                pathResult = StringExtensions.SearchForFilePathName(ex.Message);
            }
            FileStream stream;
            if (userClickedOK == true)
            {
                path =  dlg.File.Name;
                // For example, "clip.wmv" gives "wmv", which is compared in upper case, so "WMV"
                // and "wmv" match alike.
                string front = path.Substring(path.Length - 3, 3);
                if (front.ToUpper() == "WMV")
                {
                    stream = dlg.File.OpenRead();
                    PlayFunction.btnInsertVideo(pathResult);
                }
                else if (front.ToUpper() == "GIF")
                {
                    stream = dlg.File.OpenRead();
                    PlayFunction.btnInsertGif(stream);
                }
                else
                {
                    PlayFunction.InsertPicture(pathResult);
                }
            }
        }

        #endregion
    }
}
