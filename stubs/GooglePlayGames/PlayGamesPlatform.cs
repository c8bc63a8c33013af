// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi) and the Unity Social API it serves
// (UnityEngine.Social, UnityEngine.SocialPlatforms): Authenticate signs in the user named by the setting GAME_USER_ID,
// and fails where it is unset or empty.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get { return GooglePlayGames.PlayGamesPlatform.Instance.localUser; } }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public string id { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            string userId = Environment.GetEnvironmentVariable("GAME_USER_ID");
            bool authenticated = !string.IsNullOrEmpty(userId);
            id = authenticated ? userId : "";
            callback?.Invoke(authenticated);
        }
    }

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate() { return Instance; }
    }
}
