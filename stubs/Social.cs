// Stand-in for the sign-in service: Unity's Social API and Google Play Games. Sign-in succeeds when
// the host has set an account (PlayGamesPlatform.accountId and accountName) and fails when none is set.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active = new GooglePlayGames.PlayGamesPlatform();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static string accountId;
        public static string accountName;
        bool signedIn;
        bool active;

        public static PlayGamesPlatform Instance = new PlayGamesPlatform();

        /// <summary>
        /// Empty body: the configuration is ignored.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
        }

        public static void Activate()
        {
            Instance = new PlayGamesPlatform();
            Instance.active = true;
            UnityEngine.Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public string id
        {
            get { return signedIn ? accountId : ""; }
        }

        public string userName
        {
            get { return signedIn ? accountName : ""; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        /// <summary>
        /// Calls back at once, before returning, with no sign-in UI, where Google Play Games
        /// answers asynchronously.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = active && !string.IsNullOrEmpty(accountId);
            callback(signedIn);
        }
    }
}
