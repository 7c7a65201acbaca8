/*
 * Click handler that adds a new LoadOfficeComponent to the main canvas on every click.
 */
using System.Windows.Controls;
using eBook.Control;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class OpenOfficeDocument : ButtonClick
    {
        public void click()
        {
            LoadOfficeComponent officeComponent = new LoadOfficeComponent();
            PlayFunction.CalvaVo.CanvasBase.Children.Add(officeComponent);
            // Z-index 1000 places the component above canvas children that have a lower z-index.
            Canvas.SetZIndex(officeComponent, 1000);
        }
    }
}
