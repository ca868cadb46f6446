/*
 * Sends the game's requests to the server as form POSTs, one at a time and in the order they were
 * made. Each public method builds a form that holds the player's social id plus its own fields,
 * then passes it to Send with a path. Send queues the request and starts the SendRequests
 * coroutine only when none is running. The coroutine waits for each WWW, logs failures and hands
 * the reply text to the request's callback, if it has one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpManager : MonoBehaviour
{
    public delegate void Callback(string data);

    class Request
    {
        public string url;
        public WWWForm form;
        public Callback callback;
    }

    public static HttpManager instance;
    public static string serverUrl;

    private Queue<Request> requests = new Queue<Request>();
    private bool isSending;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void GetStartupData(Callback callback)
    {
        Send("startup", PlayerForm(), callback);
    }

    public void SendNewScore(int score)
    {
        WWWForm form = PlayerForm();
        form.AddField("score", score);
        Send("score", form, null);
    }

    public void Authenticate()
    {
        WWWForm form = PlayerForm();
        form.AddField("name", SetupManager.playerName);
        form.AddField("items", SetupManager.GetItemsJsonString());
        form.AddField("rating", SetupManager.rating);
        // Two decimals, so a multiplier of 1.5 is sent as "1.50".
        form.AddField("multiplier", SetupManager.multiplier.ToString("0.00"));
        Send("authenticate", form, null);
    }

    public void GetLeaderboardsData(bool isNormal, bool isOverall, Callback callback)
    {
        WWWForm form = PlayerForm();
        form.AddField("normal", isNormal ? 1 : 0);
        form.AddField("overall", isOverall ? 1 : 0);
        Send("leaderboards", form, callback);
    }

    public void SendDuelWin()
    {
        WWWForm form = PlayerForm();
        form.AddField("rating", SetupManager.rating);
        Send("duel", form, null);
    }

    WWWForm PlayerForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("id", SetupManager.socialId);
        return form;
    }

    void Send(string path, WWWForm form, Callback callback)
    {
        Request request = new Request();
        // The path is appended with nothing between, so serverUrl needs its trailing slash.
        request.url = serverUrl + path;
        request.form = form;
        request.callback = callback;
        requests.Enqueue(request);
        // Only one coroutine drains the queue. A second one would dequeue alongside it and could
        // reorder the replies.
        if (!isSending)
        {
            isSending = true;
            StartCoroutine(SendRequests());
        }
    }

    IEnumerator SendRequests()
    {
        // This same loop sends any request queued while another is in flight, because isSending
        // stays true until the loop ends.
        while (requests.Count > 0)
        {
            Request request = requests.Dequeue();
            WWW www = new WWW(request.url, request.form);
            yield return www;
            // On failure the callback is never called, so its caller gets no reply at all.
            if (www.error != null)
            {
                Debug.Log("Request " + request.url + " failed: " + www.error);
            }
            else if (request.callback != null)
            {
                // The catch stops a throwing callback from ending the coroutine while isSending is
                // still true, which would leave every later request stuck in the queue.
                try
                {
                    request.callback(www.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
            www.Dispose();
        }
        isSending = false;
    }
}
