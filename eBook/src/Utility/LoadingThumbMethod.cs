namespace eBook.Utility
{
    /// <summary>
    /// 載入縮圖的方式列舉
    /// </summary>
    public enum LoadingThumbMethod
    {
        /// <summary>
        /// 方式一：從縮圖路徑讀取
        /// </summary>
        LoadFromExistThumb,
        /// <summary>
        /// 方式二：使用Thumbnail.ashx動態讀取資料夾的圖片
        /// </summary>
        LoadThumbDynamicUsingAshx
    }
}
