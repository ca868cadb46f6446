// Stand-in for Unity's WWW and WWWForm: a real HTTP request (a POST of the form, url-encoded, or a GET).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            // A repeated field name replaces the earlier value here, whereas Unity's WWWForm keeps
            // both and sends each.
            fields[fieldName] = value;
        }

        public void AddField(string fieldName, int i)
        {
            fields[fieldName] = i.ToString();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client = new HttpClient();

        public string url;
        public string text = "";
        public string error;
        volatile bool done;

        public WWW(string url, WWWForm form = null)
        {
            this.url = url;
            Send(form);
        }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public void Dispose()
        {
        }

        async void Send(WWWForm form)
        {
            try
            {
                HttpResponseMessage response;
                if (form == null)
                {
                    response = await client.GetAsync(url);
                }
                else
                {
                    response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                }
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }
}
