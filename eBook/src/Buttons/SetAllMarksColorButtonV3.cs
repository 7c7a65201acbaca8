namespace eBook.Buttons
{
    /// <summary>
    /// The toolbar button that sets the colour of all marks. The reading screen looks for it
    /// among the toolbar's buttons: with one on the toolbar, clicking an open note keeps the
    /// border colour chosen before black is forced. ToolBarSetting makes it from no button name.
    /// </summary>
    public class SetAllMarksColorButtonV3 : ButtonBase
    {
    }
}
