/*
 * Gathers the playback layout numbers in one value type. It holds window size, the play control's
 * size, position and offset, and WidthCoVar and HeightCoVar. It also holds the top and bottom
 * toolbar sizes, the board size, and width and height limits.
 */
namespace eBook.Utility
{
    public struct PlayContolProperties
    {
        public double WindowWidth;
        public double WindowHeight;
        public double PlayControlWidth;
        public double PlayControlHeight;
        public double PlayControlX;
        public double PlayControlY;
        public double PlayControlOffsetX;
        public double PlayControlOffsetY;
        public double WidthCoVar;
        public double HeightCoVar;
        public double TopToolbarWidth;
        public double TopToolbarHeight;
        public double BottomToolbarWidth;
        public double BottomToolbarHeight;
        public double MotherboardWidth;
        public double MotherboardHeight;
        public double WidthLimit;
        public double HeightLimit;
    }
}
