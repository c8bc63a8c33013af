// Stand-in for the Facebook SDK (Facebook.Unity): Init succeeds at once; a login signs in the user named by the
// setting GAME_USER_ID, and is cancelled where it is unset or empty.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { }

    public interface ILoginResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }

        internal AccessToken(string userId) { UserId = userId; }
    }

    class LoginResult : ILoginResult { }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string id = Environment.GetEnvironmentVariable("GAME_USER_ID");
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(id) ? null : new AccessToken(id);
            callback?.Invoke(new LoginResult());
        }
    }
}
