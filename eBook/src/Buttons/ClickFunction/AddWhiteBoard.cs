/*
 * Toggles a whiteboard image over the current slice's motherboard. The image is loaded and sized
 * to the motherboard's ImageSection. The children are then scanned for an Image named
 * quizWhiteBoard. If one is found, it and every child after it flip visibility; otherwise the new
 * image is appended and, being new, shows by default.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class AddWhiteBoard : ButtonClick
    {
        public AddWhiteBoard()
        {
        }

        public void click()
        {
            var bitmap = new BitmapImage();
            bitmap = ImageLoader.LoadImage("/eBook;component/Images/WhiteBoard.jpg");
            var img = new Image();
            img.Source = bitmap;
            var motherBoard =
                PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[
                    PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;
            // Slices whose motherboard is not a DefaultMotherboard are left unchanged.
            if (motherBoard == null) return;
            img.Width = motherBoard.ImageSection.ActualWidth;
            img.Height = motherBoard.ImageSection.ActualHeight;
            
            img.Name = "quizWhiteBoard";
            bool hasn = false;
            var idx = 0;
            int id = 0;
            // The scan does not stop at a match, so with several quizWhiteBoard images each one
            // flips and idx ends at the last one.
            foreach (UIElement el in motherBoard.Children)
            {
                if (el is Image)
                {
                    var e = el as Image;
                    if (e.Name == "quizWhiteBoard")
                    {
                        hasn = true;
                        idx = id;
                        el.Visibility = el.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    }
                }
                id++;
            }
            // Children after the whiteboard flip with it, so they hide while it shows. With no
            // whiteboard, no child is flipped before the image is appended.
            for (int i = hasn ? idx + 1 : motherBoard.Children.Count; i < motherBoard.Children.Count; i++)
            {
                UIElement el = motherBoard.Children[i];
                el.Visibility = el.Visibility ==
                                      Visibility.Visible
                                          ? Visibility.Collapsed
                                          : Visibility.Visible;
            }
            // The new image is added, at the end, only when no whiteboard was found, so later
            // clicks find and toggle it; for example, with children A, B and C it becomes the
            // fourth child.
            if (!hasn)
            {
                motherBoard.Children.Add(img);
            }
        }
    }
}
