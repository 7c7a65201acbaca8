namespace eBook.Model
{
    /// <summary>
    /// One hotspot of a PictureScrollObject, read from a "Rects" element of its RectList: a
    /// rectangle in picture pixels and the IntroductionObject that a click on it opens.
    /// </summary>
    public class Rects
    {
        public string IntroductionObjectID { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int W { get; set; }

        public int H { get; set; }
    }
}
