using System.Windows.Controls;

namespace eBook.Model
{
    /// <summary>
    /// The gift clip that plays instead of the answering record when one is shown; none is set
    /// by the player, so launching the operation starts the answering record.
    /// </summary>
    public static class TestSpringGift
    {
        public static MediaElement Display;
    }
}
