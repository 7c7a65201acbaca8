/*
 * Keeps a process-wide registry of callbacks keyed by notification name, so code can post a named
 * notification with a parameter dictionary to every object registered for that name. Registrations
 * live in a two-level dictionary: notification name, then each Observer's ObjectID. registObserver
 * creates the inner dictionary on first use, postNotification calls each stored function with the
 * sender and parameters, and removeObserver or removeAllObserver take entries out again. A target
 * is stored at most once per name, compared with Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SocketLibrary
{
    /// <summary>
    /// Provide a center of dispatching and register receiving
    /// </summary>
    public class NotificationCenter
    {
        /// <summary>
        /// Backing field for defaultCenter; it is created on first access, not when the type loads.
        /// </summary>
        private static NotificationCenter notificationCenter;

        /// <summary>
        /// Singleton mode, Get Instance
        /// </summary>
        public static NotificationCenter defaultCenter
        {
            get
            {
                if (notificationCenter == null)
                    notificationCenter = new NotificationCenter();
                return notificationCenter;
            }
        }

        /// <summary>
        /// The outer key is the notification name; the inner key is the ObjectID of each Observer
        /// registered under that name.
        /// </summary>
        Dictionary<string, Dictionary<int, Observer>> observerDictionary;

        private NotificationCenter()
        {
            observerDictionary = new Dictionary<string, Dictionary<int, Observer>>();
        }

        //注册观察者
        //参数：观察者对象，注册的方法，该方法需要<object,Dictionary<string,object>>的Action
        // 注册者的名字
        public void registObserver(object observer, Action<object, Dictionary<string, object>> function, string name)
        {
            Dictionary<int, Observer> recOne;
            if (observerDictionary.ContainsKey(name))
            {
                if (observerDictionary.TryGetValue(name, out recOne))
                {
                    // A target already registered under this name is not added again, even with a
                    // different function; the new function is dropped and only a console message
                    // is printed.
                    if (!recOne.Values.Any(x => x.Target.Equals(observer)))
                    {
                        Observer obs = new Observer()
                        {
                            Target = observer,
                            Function = function,
                            Name = name
                        };
                        recOne.Add(obs.ObjectID, obs);
                    }
                    else
                    {
                        Console.WriteLine(DateTime.Now + " There is a same observer already registered");
                    }
                }
                else
                {
                    Console.WriteLine("{0} {1} Registration Observer Failed {2}", DateTime.Now, observer, name);
                }
            }
            else
            {
                // The first registration for a name creates its inner dictionary, which
                // removeObserver deletes again once its last observer is gone.
                recOne = new Dictionary<int, Observer>();
                observerDictionary.Add(name, recOne);
                Observer obs = new Observer()
                {
                    Target = observer,
                    Function = function,
                    Name = name
                };
                recOne.Add(obs.ObjectID, obs);
            }
        }

        //广播消息
        //参数：广播消息对象，广播消息的名字，广播消息的参数
        public void postNotification(object sender, string name, Dictionary<string, object> parameter)
        {
            if (observerDictionary.ContainsKey(name))
            {
                Dictionary<int, Observer> recOne;
                // The values are copied with ToList before the loop, so a callback can register or
                // remove observers for this name without breaking the enumeration. A name nobody
                // registered for is ignored silently.
                if (observerDictionary.TryGetValue(name, out recOne))
                    foreach (Observer temp in recOne.Values.ToList())
                    {
                        if (temp.Name == name)
                        {
                            Action<object, Dictionary<string, object>> function = temp.Function;
                            function(sender, parameter);
                        }
                    }
            }
        }


        //移除观察者
        //参数：观察者对象，观察者注册的某一方法的名字
        public void removeObserver(object observer, string name)
        {
            try
            {
                Dictionary<int, Observer> recOne;
                if (observerDictionary.ContainsKey(name))
                {
                    if (observerDictionary.TryGetValue(name, out recOne))
                    {
                        // First throws InvalidOperationException when the observer is not
                        // registered under this name; the catch below logs it, so removing an
                        // unknown observer only produces log output.
                        Observer one = recOne.Values.First(x => x.Target.Equals(observer));
                        recOne.Remove(one.ObjectID);
                        if (recOne.Count == 0)
                        {
                            if (!observerDictionary.Remove(name))
                                Console.WriteLine("{0} RemoveObserver Failed {1}", observer.ToString(), name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(DateTime.Now + " " + e.Message + "\n" + e.StackTrace);
                eBook.Utility.Utilities.Log(e.Message + e.StackTrace);
            }

        }
        //Remove the observer from all notifications
        public void removeAllObserver(object observer)
        {
            Dictionary<int, Observer> recOne;
            foreach (string key in observerDictionary.Keys)
            {
                if (observerDictionary.TryGetValue(key, out recOne))
                {
                    try
                    {
                        // Each name is searched on its own; where the observer is absent, First
                        // throws InvalidOperationException, which is swallowed without a message.
                        // At most one entry per name is removed, matching the one-per-target rule
                        // in registObserver, and emptied inner dictionaries stay in the outer
                        // dictionary.
                        Observer one = recOne.Values.First(x => x.Target.Equals(observer));
                        recOne.Remove(one.ObjectID);
                        
                    }
                    catch (Exception e)
                    {
                        if (!(e is InvalidOperationException))
                            Console.WriteLine(DateTime.Now + " " + e.Message + "\n" + e.StackTrace);
                    }

                }
            }
        }
    }
}
