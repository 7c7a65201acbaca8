namespace eBook.Utility
{
    /// <summary>
    /// 螢幕自動縮放狀態
    /// </summary>
    public enum ScreenOpState
    {
        /// <summary>
        /// 正常放大中
        /// </summary>
        StepZoomIn,
        /// <summary>
        /// 正常縮小中
        /// </summary>
        StepZoomOut,
        /// <summary>
        /// 往左上角放大中
        /// </summary>
        LeftUpZoomIn,
        /// <summary>
        /// 往左下角放大中
        /// </summary>
        LeftDownZoomOut,
        /// <summary>
        /// 往右上角放大中
        /// </summary>
        RightUpZoomIn,
        /// <summary>
        /// 往右下角放大中
        /// </summary>
        RightDownZoomIn,
        /// <summary>
        /// 回復原大小
        /// </summary>
        OriginalSize,
        /// <summary>
        /// 以點擊座標作為參考點放大
        /// </summary>
        PartialZoomIn,
        /// <summary>
        /// 物件選取中時
        /// </summary>
        ObjectSelecting,
        /// <summary>
        /// 物件拖曳時
        /// </summary>
        Drag,
        /// <summary>
        /// Jump to the specific section/slice.
        /// </summary>
        JumpTo,
        /// <summary>
        /// States for attachment handling and normal operation, with no zoom in progress.
        /// </summary>
        Attachment,
         Normal
    }
}
