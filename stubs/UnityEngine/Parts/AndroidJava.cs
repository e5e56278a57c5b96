// Stand-in for Unity's engine (UnityEngine.AndroidJavaObject/AndroidJavaClass): no JVM, every call logs one line and does nothing.
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's class, it has no Dispose, instance Get or Set, or SetStatic, and a result
    /// that is not a Java object comes back as its type's default, such as 0, false or null, rather
    /// than a value read from Java.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Skip("Call", methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Skip("Call", methodName, args);
            return Result<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Skip("CallStatic", methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Skip("CallStatic", methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Skip("GetStatic", fieldName, null);
            return Result<T>(fieldName);
        }

        // Java objects come back as inert stand-ins so call chains (e.g. the share intent) go on;
        // everything else is the default value.
        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(className + "." + member);
            }
            return default(T);
        }

        private void Skip(string kind, string member, object[] args)
        {
            var sb = new StringBuilder();
            sb.Append("[Android] ").Append(className).Append('.').Append(kind).Append(' ').Append(member);
            if (args != null)
            {
                sb.Append('(');
                for (int i = 0; i < args.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(args[i] == null ? "null" : args[i].ToString());
                }
                sb.Append(')');
            }
            sb.Append(" skipped: no JVM");
            Debug.Log(sb.ToString());
        }

        public override string ToString()
        {
            return "AndroidJavaObject(" + className + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
