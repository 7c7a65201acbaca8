namespace eBook.Utility.PathAnimation
{
    /// <summary>
    /// Selects which value along a path drives the animated property.
    /// </summary>
    public enum PathAnimationSource
    {
        /// <summary>
        /// Path animation will affect x-coordinate of target's position
        /// </summary>
        X,
        /// <summary>
        /// Path animation will affect y-coordinate of target's position
        /// </summary>
        Y,
        Angle,
    }
}
