/*
 * Wraps Google Play Games sign-in and leaderboards behind Unity's Social API. The platform is
 * activated once, when the singleton is created, and the leaderboard calls first go through Login
 * or an authentication check.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;

using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Events;

// type of google play game services
using GooglePlayGames;
using Random = UnityEngine.Random;
using UnityEngine.Networking;

public class SocialManager : Singleton<SocialManager>
{
    private const string LeadeBoardId = "YOUR_LEADERBOARD_ID";
   
    
    protected override void OnCreate()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public void Login(Action<bool> onLogin)
    {
        // When the user is already signed in, the callback runs at once with true; otherwise it
        // runs whenever Authenticate reports its result, so callers must not assume it has run on
        // return.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(onLogin);
        }
        else
        {
            onLogin.Invoke(true);
        }
    }

    public void ShowLeaderBoard()
    {
        Login((sucess) =>
        {
            if (sucess)
            {
                (Social.Active as PlayGamesPlatform).ShowLeaderboardUI(LeadeBoardId);
            }
        });
    }

    public void UpdateLeaderBoard(long score)
    {
        if (Social.localUser.authenticated)
        {
            (Social.Active as PlayGamesPlatform).ReportScore(score, LeadeBoardId,(sucess)=>
            {

            });
        }
    }
}
