/*
 * Holds a target object, a name and a callback that takes an object and a string-keyed dictionary.
 * Each instance also gets a process-wide numeric ID when it is constructed.
 */
using System;
using System.Collections.Generic;

namespace SocketLibrary
{
    /// <summary>
    /// 觀察者
    /// </summary>
    class Observer 
    {
        private object vm;
        public object Target
        {
            get { return vm; }
            set { vm = value; }
        }
        private string vn;
        public string Name
        {
            get { return vn; }
            set { vn = value; }
        }
        private System.Action<object, Dictionary<string, object>> vo;
        public System.Action<object, Dictionary<string, object>> Function
        {
            get { return vo; }
            set { vo = value; }
        }

        /// <summary>
        /// Shared by all instances and raised atomically through Interlocked.Increment, so two
        /// instances built at the same moment never receive the same ID.
        /// </summary>
        private static int observerCount = 0;
        
        
        private int objectID = -1;

        public int ObjectID
        {
            get { return objectID; }
        }
        public Observer()
        {
            // The first Observer created gets 1, the second gets 2, and so on; -1 stays only until
            // this line runs.
            objectID = getID();
        }


        private int getID()
        {
            return System.Threading.Interlocked.Increment(ref observerCount);
        }      
    }
}
