/*
 * Picks which of two targets, Background or Foreground, a volume control adjusts.
 */
using System.Windows.Controls.Primitives;


namespace eBook.Utility
{
    public enum VolumeControlTarget
    {
        Background, Foreground
    }
}
