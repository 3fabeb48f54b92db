// Stand-in for the play-games sign-in platform (not rebuilt): the player comes from the settings PLAYER_ID and PLAYER_NAME; with no PLAYER_ID, sign-in fails.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames;

public class PlayGamesPlatform : ISocialPlatform
{
    readonly LocalUser user = new();

    public static PlayGamesPlatform Instance { get; private set; }
    public static bool DebugLogEnabled { get; set; }

    public ILocalUser localUser => user;

    public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance ??= new PlayGamesPlatform();

    public static PlayGamesPlatform Activate()
    {
        InitializeInstance(default);
        Social.Active = Instance;
        return Instance;
    }

    /// <summary>
    /// Gives an empty token when signed in, unlike the real platform, which gives the player's ID
    /// token.
    /// </summary>
    public string GetIdToken() => user.authenticated ? "" : null;

    sealed class LocalUser : ILocalUser
    {
        public string id { get; private set; } = "0";
        public string userName { get; private set; } = "";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            var playerId = Environment.GetEnvironmentVariable("PLAYER_ID");
            authenticated = !string.IsNullOrEmpty(playerId);
            if (authenticated)
            {
                id = playerId;
                userName = Environment.GetEnvironmentVariable("PLAYER_NAME") ?? "";
            }
            if (DebugLogEnabled) Debug.Log(authenticated ? "Signed in as " + id : "Sign-in failed: no player");
            callback(authenticated);
        }
    }
}
