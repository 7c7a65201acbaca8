using eBook.Buttons.ClickFunction;

namespace eBook.Model
{
    /// <summary>
    /// The synchronised start ("syn go") of the pages' play: once every reader is linked for
    /// it, the reading screen, when it has loaded, counts the page's time again from that moment
    /// and plays.
    /// </summary>
    public static class PlayListFunction
    {
        /// <summary>
        /// True when every reader is linked for the synchronised start.
        /// </summary>
        public static bool AllLinkedForGo;

        /// <summary>
        /// The current page's time counts again from now (the controller's timer restarts).
        /// </summary>
        public static void Recount_from_SynGo()
        {
            if (PlayFunction.PlayController != null)
                PlayFunction.PlayController.BeginTimer();
        }
    }

    public static class PlayListFunctionForOEP
    {
        /// <summary>
        /// Plays the pages in the current mode, as the Play button does.
        /// </summary>
        public static void Play_from_SynGo()
        {
            new Play().click();
        }
    }
}
