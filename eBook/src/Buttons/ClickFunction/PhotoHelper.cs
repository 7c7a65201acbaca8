/*
 * Click action that opens a new PhotoHelperViewer window each time it runs.
 */
using eBook.Control;
using eBook.Model;


namespace eBook.Buttons.ClickFunction
{
    public class PhotoHelper : ButtonClick
    {
        public void click()
        {
            PhotoHelperViewer h = new PhotoHelperViewer();
            h.Show();
        }
    }
}
