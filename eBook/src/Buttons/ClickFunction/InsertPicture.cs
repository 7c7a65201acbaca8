/*
 * Handles two toolbar clicks: InsertPicture asks the user for one image, GIF or WMV file and sends
 * it by extension to the matching PlayFunction insert method, and DeleteAll clears the whiteboard
 * drawing held by PlayFunction.CalvaVo.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Controls;

using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class InsertPicture : ButtonClick
    {
        public void click()
        {
            // The book is refreshed before the mode check, so the refresh happens even when
            // Practice mode then ends the click.
            PlayFunction.BookRefreshMethod();
            if (PlayFunction.OpMode == OperationMode.Practice)
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            var resource = Localization.ResourceManager;
            dialog.Filter = resource.GetString("AllMediaFiles") + "(*.jpg;*.png;*.gif;*.wmv)|*.jpg;*.png;*.gif;*.wmv";
            dialog.FilterIndex = 1;
            dialog.Multiselect = false;
            var SelectArg = dialog.ShowDialog();
            string message = "";
            try
            {
                dialog.File.CopyTo("C:\\1.jpg");
            }
            catch (Exception ex)
            {
                // The text extracted from the exception message is the value later handed to
                // btnInsertVideo.
                message = StringExtensions.SearchForFilePathName(ex.Message);
            }
            if (SelectArg == true)
            {
                string dialogFileName = dialog.File.Name;
                // The last three characters of the name pick the branch: "clip.wmv" gives "wmv"
                // and goes to video, while "photo.png" gives "png" and goes to the picture branch.
                string fileExtension = dialogFileName.Substring(dialogFileName.Length - 3, 3);
                if (fileExtension.ToUpper() == "WMV")
                {
                    Stream stream = dialog.File.OpenRead();
                    PlayFunction.btnInsertVideo(message);

                }
                else if (fileExtension.ToUpper() == "GIF")
                {
                    Stream FS = dialog.File.OpenRead();
                    PlayFunction.btnInsertGif(FS);
                }
                else
                {
                    PlayFunction.InsertPicture(dialog);
                }
            }
        }
    }

    public class DeleteAll : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.WhiteboardDrawing.DeleteAll();
        }
    }
}
