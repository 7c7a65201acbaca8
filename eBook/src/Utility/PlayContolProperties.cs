/*
 * Value struct of eighteen doubles for window, play control, toolbar and motherboard sizes,
 * positions, offsets and limits. Being a struct, it is copied on assignment, so changes to a copy
 * do not reach the original.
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
