// Stand-in for the phone's Java side (AndroidJavaObject/AndroidJavaClass) and its ad SDK "edu.Ka":
// every call is logged; showKds("video", n, "Object,Method,arg") then sends Method to the object
// named Object on the next frame, as the SDK does once the video has been watched.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected string className;

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (className == "edu.Ka" && methodName == "showKds" && args.Length > 2 && (string)args[0] == "video")
            {
                string[] target = ((string)args[2]).Split(',');
                Engine.Later(delegate
                {
                    GameObject go = GameObject.Find(target[0]);
                    if (go != null)
                    {
                        go.SendMessage(target[1], target.Length > 2 ? target[2] : null);
                    }
                });
            }
        }

        /// <summary>
        /// This releases nothing, unlike Unity, whose Dispose frees the Java-side reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }
    }
}
