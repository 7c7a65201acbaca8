/*
 * Click actions for toolbar buttons: jumping to page 1, running the load function, and choosing a
 * drawing tool with an optional colour and an optional reset of border style and width.
 */
namespace eBook.Buttons.ClickFunction
{
    public class IndexPage : ButtonClick
    {
        public void click()
        {
            eBook.Model.PlayFunction.CalvaVo.GoToPage(1);
        }
    }

    public class Load : ButtonClick
    {
        public void click()
        {
            eBook.Model.PlayFunction.CalvaVo.LoadFunction();
        }
    }

    public class BrushFunction : ButtonClick
    {
        System.Windows.Media.SolidColorBrush scb;
        eBook.Utility.DrawingType dt;
        bool ini;
        public BrushFunction(System.Windows.Media.SolidColorBrush scb, eBook.Utility.DrawingType dt, bool ini)
        {
            this.scb = scb;
            this.dt = dt;
            this.ini = ini;
        }
        public void click()
        {
            // Choosing a tool also puts the screen back to Normal and closes the draw box.
            eBook.Model.PlayFunction.DrawingType = dt;
            eBook.Model.PlayFunction.ScreenOpState = eBook.Utility.ScreenOpState.Normal;
            eBook.Model.PlayFunction.drawBoxState = eBook.Utility.DrawBoxState.DrawBoxClose;
            if (scb != null)
            {
                eBook.Model.PlayFunction.SelectedBorderColor = scb;
                CalvaVo.DrawBox.selectedColor.Fill = scb;
                CalvaVo.DrawBox.borderWidth.Fill = scb;
            }
            // When ini is true, the style resets to Solid and the width to 1 in both the draw box
            // and its slider, so (null, dt, true) keeps the current colour but resets the width.
            if (ini)
            {
                eBook.Model.PlayFunction.SelectedBorderStyle = "Solid";
                CalvaVo.DrawBox.setBorderWidth(1);
                CalvaVo.DrawBox.sliderBorderWidth.Value = 1;
            }
        }
    }
}
