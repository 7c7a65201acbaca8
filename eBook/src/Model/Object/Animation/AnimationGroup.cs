/*
 * Holds the animation sets and animated objects of one group and tracks which sequence step has
 * been played. maxSequence scans the sets for the highest sequence number and caches it.
 * setAnimationPlayedSequence uses that cached value to wrap the step counter back to 0. The object
 * list is searched for whiteboard objects that are currently animating.
 */
using System;
using System.Collections.Generic;

namespace eBook.Model.Object.Animation
{
    public class AnimationGroup
    {
        public float                                   version;
        public Dictionary<string, object>              attributes;
        public List<AnimationSet>                      animationSetArray;
        /// <summary>
        /// Cached only by maxSequence(). Until that runs it keeps the int default of 0, so
        /// setAnimationPlayedSequence would wrap any value above 0.
        /// </summary>
        public int                                     _maxSequence;
        public List<object>                            animationObjectArray;

        public int                                     _animationPlayedSequence;

        public AnimationGroup()
        {
            _animationPlayedSequence = 0;
        }

        /// <summary>
        /// animationSetArray is not set by the constructor and must be assigned first. An empty
        /// list gives -1; sequences 0, 2 and 1 give 2.
        /// </summary>
        public int maxSequence()
        {
            _maxSequence = -1;

            for (int i = 0; i < animationSetArray.Count; i++)
            {
                AnimationSet aset = animationSetArray[i];
                if (aset.getSequence() > _maxSequence)
                    _maxSequence = aset.getSequence();
            }

            return _maxSequence;
        }

        public void setAnimationPlayedSequence(int animationPlayedSequence)
        {
            _animationPlayedSequence = animationPlayedSequence;

            // Wraps past the last step: with a maximum of 3, setting 4 gives 0, while 3 stays 3.
            if (_animationPlayedSequence > _maxSequence)
            {
                _animationPlayedSequence = 0;
            }
        }

        public bool isAnimating()
        {
            if (animationObjectArray != null)
            {
                bool isAnimating = false;
                for (int i = 0; i < animationObjectArray.Count; i++)
                {
                    // Entries that are not WhiteboardObjectBase are skipped.
                    if (animationObjectArray[i] is WhiteboardObjectBase)
                    {
                        WhiteboardObjectBase wbo = animationObjectArray[i] as WhiteboardObjectBase;
                        if (wbo.isAnimating())
                        {
                            isAnimating = true;
                            break;
                        }
                    }
                }

                return isAnimating;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first animating object in list order, or null when there is none or the list
        /// is null.
        /// </summary>
        public WhiteboardObjectBase getAnimatingWhiteboardObjectBase()
        {
            if (animationObjectArray != null)
            {
                for (int i = 0; i < animationObjectArray.Count; i++)
                {
                    if (animationObjectArray[i] is WhiteboardObjectBase)
                    {
                        WhiteboardObjectBase wbo = animationObjectArray[i] as WhiteboardObjectBase;
                        if (wbo.isAnimating())
                        {
                            return wbo;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the step counter and every set; the objects in animationObjectArray are left as
        /// they are.
        /// </summary>
        public void reset()
        {
            _animationPlayedSequence = 0;

            for (int i = 0; i < animationSetArray.Count; i++)
            {
                AnimationSet aset = animationSetArray[i];
                aset.reset();
            }
        }
    }
}
