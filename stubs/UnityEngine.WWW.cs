// Stand-in for Unity's WWW and WWWForm: a real HTTP request.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddField(string fieldName, int i)
        {
            fields[fieldName] = i.ToString();
        }
    }

    public class WWW : CustomYieldInstruction
    {
        public string url;
        public string text = "";
        public string error;
        public bool isDone;

        public WWW(string url, WWWForm form = null)
        {
            this.url = url;
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }
    }
}
