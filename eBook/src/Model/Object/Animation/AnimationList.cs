/*
 * Public holder for animation entries and their keyed attributes.
 */
using System;
using System.Collections.Generic;

namespace eBook.Model.Object.Animation
{
    public class AnimationList
    {
        public Dictionary<String, object> attributes;

        public List<object> animationArray;

        /// <summary>
        /// Throws if the key is missing or its value is null.
        /// </summary>
        public String getWhiteboardObjectIdentifier()
        {
            return attributes["WhiteboardObjectIdentifier"].ToString();
        }
    }
}
