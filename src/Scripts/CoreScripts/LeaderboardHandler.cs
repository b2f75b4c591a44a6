/*
 * Shows Google Play Games leaderboards and posts scores to them through Unity's Social API, after
 * Activate makes Play Games the active Social platform. ShowLeaderboard and PostScore each check
 * whether the local user is signed in. If so, they act at once. If not, they start one sign-in,
 * and its callback finishes the action only on success. The static mWaitingForAuth flag is shared
 * by both methods, so a call made while any sign-in is pending returns without doing anything.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class LeaderboardHandler
{
    public static string aftermathDistance = "YOUR_DISTANCE_LEADERBOARD_ID";
    public static string aftermathKills = "YOUR_KILLS_LEADERBOARD_ID";

    /// <summary>
    /// Set just before Authenticate and cleared first thing in its callback, whether or not sign-in
    /// succeeded, so a failed sign-in does not block later calls.
    /// </summary>
    private static bool mWaitingForAuth = false;

    // Activate the Google Play Games platform
    public static void Activate()
    {
            PlayGamesPlatform.Activate();
    }

    public static void ShowLeaderboard()
    {

        // The call is dropped, not queued. If the pending sign-in was started by PostScore, its
        // callback posts a score and the leaderboard is never shown.
        if (mWaitingForAuth)
        {
            return;
        }

        Debug.Log("Checking user authentication");

        // Check if Authenticated already
        if (Social.localUser.authenticated)
        {
            Debug.Log("User is Authenticated. Show Leaderboard");

            // Show leaderboard UI
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("User not Authenticated. Authenticating");

            // user not authenticated. authenticate now with OK as callback
            mWaitingForAuth = true;
            Social.localUser.Authenticate((bool success) =>
            {
                mWaitingForAuth = false;

                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Debug.Log("Could Not Authenticate user");
                }
            });
        }


    }

    /// <summary>
    /// Scores sent while a sign-in is pending, or when sign-in fails, are lost; nothing stores them
    /// for a retry.
    /// </summary>
    public static void PostScore(string leaderboard_id, int score)
    {
        // if you are waiting for authentication, don't do anything
        if (mWaitingForAuth)
        {
            return;
        }

        Debug.Log("Checking user authentication");

        // Check if Authenticated already
        if (Social.localUser.authenticated)
        {
            // Report Score

            Social.ReportScore(score, leaderboard_id, (bool success) =>
            {
                Debug.Log("Score post status: " + success);
            });

        }
        else
        {
            Debug.Log("User not Authenticated. Authenticating");

            // user not authenticated. authenticate now with OK as callback
            mWaitingForAuth = true;
            Social.localUser.Authenticate((bool success) =>
            {
                mWaitingForAuth = false;

                if (success)
                {
                    // report score

                    Social.ReportScore(score, leaderboard_id, (bool status) =>
                    {
                        Debug.Log("Score post status: " + status);
                    });
                }
                else
                {
                    Debug.Log("Could Not Authenticate user");
                }
            });
        }
    }
}
