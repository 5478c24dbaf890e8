// Stand-in for the phone's Java side (AndroidJavaObject, AndroidJavaClass): an object keeps what
// its setters are given, and starting an activity prints the intent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className, value;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            value = args.FirstOrDefault()?.ToString();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName.StartsWith("set")) fields[methodName.Substring(3).ToLower()] = args[0];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity") Debug.Log("start activity " + args[0]);
        }

        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className, args);

        // Intent's ACTION_ constants, or an object named after the field (UnityPlayer.currentActivity).
        public T GetStatic<T>(string fieldName) =>
            (T)(fieldName.StartsWith("ACTION_") ? "android.intent.action." + fieldName.Substring(7) : (object)new AndroidJavaObject(fieldName));

        public override string ToString() =>
            value ?? className + " { " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + " }";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
