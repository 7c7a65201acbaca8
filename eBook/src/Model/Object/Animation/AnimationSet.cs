/*
 * Wraps one animation set's attribute dictionary and parses typed values from it on every getter
 * call. setAttribute must run before any getter or reset, because they all read the stored
 * dictionary. It also seeds the mutable repeat counter, which reset later restores from the same
 * Repeat entry.
 */
using System;
using System.Collections.Generic;


namespace eBook.Model.Object.Animation
{
    public class AnimationSet
    {
        #region Root Property

        public Dictionary<String, object> attributes;

        public List<AnimationList> animationListArray;
        public int repeat;
        #endregion Root Property

        #region Constructor
        public void setAttribute(Dictionary<String, object> attributes)
        {
            this.attributes = attributes;
            // Repeat must exist and hold an integer string; otherwise the indexer or Int32.Parse
            // throws.
            repeat = Int32.Parse(attributes["Repeat"].ToString());

        }
        #endregion Constructor

        #region Method

        public int getSequence()
        {
            return Int32.Parse(attributes["Sequence"].ToString());
        }
        public float getStartTime()
        {
            return float.Parse(attributes["StartTime"].ToString());
        }
        public String getStartType()
        {
            return attributes["AnimationSetTriggerType"].ToString();
        }
        public String getGroupIdentifier()
        {
            return attributes["AnimationGroupPlayerIdentifier"].ToString();
        }
        public String getIdentifier()
        {
            // If the key exists but holds null, this returns an empty string; an absent key still
            // throws from the indexer.
            if (attributes["Identifier"] != null)
            {
                return attributes["Identifier"].ToString();
            }
            else return String.Empty;
        }
        public bool waitAllComplete()
        {
            // An absent key defaults to true; otherwise only the exact text "1" counts as true, so
            // "0" or "true" give false.
            if (!attributes.ContainsKey("WaitAllComplete") || attributes["WaitAllComplete"].ToString() == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public void reset()
        {
            repeat = Int32.Parse(attributes["Repeat"].ToString());
        }


        #endregion Method

    }
}
