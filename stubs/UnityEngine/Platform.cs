/*
 * Plain stand-in for the Unity engine: WWW, which makes a real HTTP GET, and the Android bridge
 * (AndroidJavaClass, AndroidJavaObject), whose calls are printed on the console since there is no
 * Android here.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// AndroidJavaObject.Call only prints the call in this stub, where Unity runs the Java method.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<HttpResponseMessage> request;
        string body, failure;
        bool finished;

        public WWW(string url)
        {
            try { request = client.GetAsync(url); }
            catch (Exception e) { failure = e.Message; finished = true; }
        }

        public string text { get { Wait(); return body; } }
        public string error { get { Wait(); return failure; } }

        /// <summary>Frames are stepped faster than real time, so a coroutine yielding a WWW waits for its answer.</summary>
        internal void Wait()
        {
            if (finished) return;
            finished = true;
            try
            {
                HttpResponseMessage response = request.GetAwaiter().GetResult();
                body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.GetBaseException().Message; }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(false, className)
        {
            Console.WriteLine("Android: new " + className + Args(args));
        }

        protected AndroidJavaObject(bool quiet, string className) { this.className = className; }

        protected static string Args(object[] args) { return "(" + string.Join(", ", args.Select(a => a.ToString())) + ")"; }

        public override string ToString() { return className; }

        public void Call(string methodName, params object[] args) { Console.WriteLine("Android: " + className + "." + methodName + Args(args)); }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName + Args(args));
        }

        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }

        public T GetStatic<T>(string fieldName) { return Result<T>(className + "." + fieldName); }

        /// <summary>
        /// Only string and AndroidJavaObject work as T in this stub. A string gets the call's own
        /// description, and any other type, such as int or bool, makes the cast throw, where Unity
        /// returns the Java value.
        /// </summary>
        static T Result<T>(string description)
        {
            if (typeof(T) == typeof(string)) return (T)(object)description;
            return (T)(object)new AndroidJavaObject(true, description);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(true, className) { }
    }
}
