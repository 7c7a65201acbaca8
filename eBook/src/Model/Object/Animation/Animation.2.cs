/*
 * Holds an animation's attributes and its paths, which initialAnimationPaths builds from an XML
 * element's AnimationPath children.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace eBook.Model.Object.Animation
{
    public class Animation
    {
        public List<AnimationPath> AnimationPaths = null;
        public Dictionary<string, object> attributes;

        public void initialAnimationPaths(XElement xElement)
        {
            // Each call replaces the list; no matching children gives an empty list.
            AnimationPaths = new List<AnimationPath>();

            foreach (XElement xAnimationPath in xElement.Elements("AnimationPath"))
            {
                // A child without a Type attribute throws here, because .Value is read on null.
                AnimationPath animationPath = new AnimationPath(xAnimationPath, xAnimationPath.Attribute("Type").Value);
                AnimationPaths.Add(animationPath);
            }
        }
    }
}
