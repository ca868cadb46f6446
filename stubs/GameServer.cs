// Stand-in for the game's server: an HTTP server on 127.0.0.1 that keeps players in memory and answers HttpManager.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

public class GameServer
{
    class Player
    {
        public string id;
        public string name = "";
        public string items = "";
        public int rating = 1000;
        public string multiplier = "1.00";
        public int dailyHighScore;
        public DateTime scoreDay;
        public int bestScore;
        public DateTime duelWeek;
        public string dailyReward;
        public string weeklyReward;
    }

    public string url;
    HttpListener listener = new HttpListener();
    Dictionary<string, Player> players = new Dictionary<string, Player>();

    public static GameServer Start()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        GameServer server = new GameServer();
        server.url = "http://127.0.0.1:" + port + "/";
        server.listener.Prefixes.Add(server.url);
        server.listener.Start();
        Thread thread = new Thread(server.Serve);
        thread.IsBackground = true;
        thread.Start();
        return server;
    }

    // The reward ("type;amount") that the player's next startup data brings, once.
    public void SetReward(string playerId, bool isDaily, string reward)
    {
        lock (players)
        {
            if (isDaily)
            {
                Get(playerId).dailyReward = reward;
            }
            else
            {
                Get(playerId).weeklyReward = reward;
            }
        }
    }

    // A player the server already knows, with today's score and best score.
    public void AddPlayer(string playerId, string name, string items, int rating, int score)
    {
        lock (players)
        {
            Player p = Get(playerId);
            p.name = name;
            p.items = items;
            p.rating = rating;
            NewScore(p, score);
        }
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string answer;
            context.Response.StatusCode = 400;
            try
            {
                lock (players)
                {
                    answer = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body));
                }
                context.Response.StatusCode = answer == null ? 404 : 200;
            }
            catch (Exception e)
            {
                answer = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "not found" : answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(string path, NameValueCollection form)
    {
        Player p = Get(form["id"] == null ? "" : form["id"]);
        switch (path)
        {
            case "/startup":
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["dailyHighScore"] = DailyHighScore(p);
                data["rating"] = p.rating;
                data["duelIp"] = "127.0.0.1";
                data["dailyReward"] = p.dailyReward;
                data["weeklyReward"] = p.weeklyReward;
                p.dailyReward = null;
                p.weeklyReward = null;
                return JsonConvert.SerializeObject(data);
            case "/score":
                NewScore(p, int.Parse(form["score"]));
                return "ok";
            case "/authenticate":
                p.name = form["name"];
                p.items = form["items"];
                p.rating = int.Parse(form["rating"]);
                p.multiplier = form["multiplier"];
                return "ok";
            case "/duel":
                p.rating = int.Parse(form["rating"]);
                p.duelWeek = Period(true);
                return "ok";
            case "/leaderboards":
                return Leaderboards(p, form["normal"] == "1", form["overall"] == "1");
        }
        return null;
    }

    Player Get(string id)
    {
        Player p;
        if (!players.TryGetValue(id, out p))
        {
            p = new Player();
            p.id = id;
            players[id] = p;
        }
        return p;
    }

    // The day (or week, from Sunday) that started at the last 07:00 UTC reset.
    static DateTime Period(bool weekly)
    {
        DateTime day = DateTime.UtcNow.AddHours(-7).Date;
        return weekly ? day.AddDays(-(int)day.DayOfWeek) : day;
    }

    static int DailyHighScore(Player p)
    {
        return p.scoreDay == Period(false) ? p.dailyHighScore : 0;
    }

    static void NewScore(Player p, int score)
    {
        p.dailyHighScore = Math.Max(DailyHighScore(p), score);
        p.scoreDay = Period(false);
        p.bestScore = Math.Max(p.bestScore, score);
    }

    static int Score(Player p, bool isNormal, bool isOverall)
    {
        if (!isNormal)
        {
            return p.rating;
        }
        return isOverall ? p.bestScore : DailyHighScore(p);
    }

    // At most 99 rows around the asking player, ranked from the top.
    string Leaderboards(Player asking, bool isNormal, bool isOverall)
    {
        List<Player> ranked = new List<Player>();
        foreach (Player p in players.Values)
        {
            int i = 0;
            while (i < ranked.Count && Score(ranked[i], isNormal, isOverall) >= Score(p, isNormal, isOverall))
            {
                i++;
            }
            ranked.Insert(i, p);
        }
        int first = Math.Max(0, Math.Min(ranked.IndexOf(asking) - 49, ranked.Count - 99));
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        for (int i = first; i < ranked.Count && i < first + 99; i++)
        {
            Dictionary<string, object> row = new Dictionary<string, object>();
            row["playerId"] = ranked[i].id;
            row["playerName"] = ranked[i].name;
            row["rating"] = ranked[i].rating.ToString();
            row["dailyHighScore"] = Score(ranked[i], isNormal, isOverall).ToString();
            row["itemsList"] = ranked[i].items;
            row["multiplier"] = ranked[i].multiplier;
            row["ranking"] = i + 1;
            row["totalCount"] = ranked.Count;
            row["playedDuelThisWeek"] = ranked[i].duelWeek == Period(true) ? 1 : 0;
            rows.Add(row);
        }
        return JsonConvert.SerializeObject(rows);
    }
}
