// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: CallStatic goes to the Java-side stand-in registered for the class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;

        protected AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { AndroidJavaClass.Dispatch(className, methodName, args); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            object r = AndroidJavaClass.Dispatch(className, methodName, args);
            if (r == null) return default(ReturnType);
            if (r is ReturnType) return (ReturnType)r;
            return (ReturnType)Convert.ChangeType(r, typeof(ReturnType));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Func<string, object[], object>> handlers = new Dictionary<string, Func<string, object[], object>>();

        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>The handler gets (method, args) of every CallStatic on that class name.</summary>
        public static void Register(string className, Func<string, object[], object> handler) { handlers[className] = handler; }

        internal static object Dispatch(string className, string method, object[] args)
        {
            Func<string, object[], object> h;
            if (handlers.TryGetValue(className, out h)) return h(method, args);
            // A class with no registered handler gives null here, so CallStatic<ReturnType>
            // returns default(ReturnType); Unity instead throws when the Java class cannot be
            // found.
            return null;
        }
    }
}
