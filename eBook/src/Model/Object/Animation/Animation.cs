/*
 * Plain data for one animation step: a name-to-value attribute dictionary, which ViewAnimation
 * reads for keys such as Duration, Delay and the BoundaryPoint values, plus an ordered list of
 * path segments.
 */
using System;
using System.Collections.Generic;

namespace eBook.Model.Object.Animation
{
    public class Animation
    {
        /// <summary>
        /// 用來描述動畫的各種參數
        /// </summary>
        public Dictionary<string, object> attributes = new Dictionary<string, object>();

        /// <summary>
        /// animation path
        /// </summary>
        public List<AnimationPath> AnimationPaths = new List<AnimationPath>();

        public Animation()
        {
        }
    }
}
