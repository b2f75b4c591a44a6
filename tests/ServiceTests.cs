/*
 * Checks leaderboard posting and the banner, interstitial and rewarded video ads, reading results
 * from what they print to the console or pass to event callbacks. Each test calls Scene.Build
 * before anything else. Output is the shared helper: it points Console.Out at a StringWriter, runs
 * the action, puts the previous writer back and returns the captured text, so assertions can
 * search for logged lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Restoring the saved writer matters because Console.Out is process-wide, so other output
    /// would otherwise keep going into this test's StringWriter.
    /// </summary>
    static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void ScoresGoToBothLeaderboardsWhichShowTheBest()
    {
        Scene.Build();
        var shown = Output(() =>
        {
            LeaderboardHandler.PostScore(LeaderboardHandler.aftermathKills, 12);
            LeaderboardHandler.PostScore(LeaderboardHandler.aftermathKills, 7);
            LeaderboardHandler.PostScore(LeaderboardHandler.aftermathDistance, 340);
            LeaderboardHandler.PostScore("", 5);
            LeaderboardHandler.ShowLeaderboard();
        });
        // One of the posts above uses an empty leaderboard id, and at least one post must log a
        // False status.
        Assert.Contains("Score post status: False", shown);
        // The kills board gets 12 and then 7 but must still show 12, so a lower later score does
        // not replace a higher one.
        Assert.Contains("Leaderboard YOUR_KILLS_LEADERBOARD_ID: best 12", shown);
        Assert.Contains("Leaderboard YOUR_DISTANCE_LEADERBOARD_ID: best 340", shown);
    }

    [Fact]
    public void BannerShowsHidesIsDestroyedAndAnEmptyAdUnitFailsToLoad()
    {
        Scene.Build();
        var ads = GoogleMobileAdsManager.Instance;
        // Destroying first means the first ShowBanner starts with no banner, whatever Scene.Build
        // left behind.
        ads.DestroyBanner();
        Assert.Contains("[ad] banner banner-unit shows", Output(ads.ShowBanner));
        Assert.Contains("[ad] banner hidden", Output(ads.HideBanner));
        ads.DestroyBanner();
        // After another destroy, showing has to log a fresh load.
        Assert.Contains("Banner Loaded", Output(ads.ShowBanner));
        ads.AndroidBannerAdUnitID = "";
        // The empty unit id is restored straight after the request, so the shared Instance keeps a
        // valid id.
        var failed = Output(ads.RequestBanner);
        ads.AndroidBannerAdUnitID = "banner-unit";
        Assert.Contains("Banner failed to load", failed);
    }

    [Fact]
    public void InterstitialShowsWithItsEventsAndAnEmptyAdUnitFails()
    {
        Scene.Build();
        var ads = GoogleMobileAdsManager.Instance;
        var events = new List<InterstitialEvent>();
        ads.ShowInterstitial(events.Add);
        ads.AndroidInterstitialAdUnitID = "";
        ads.ShowInterstitial(events.Add);
        ads.AndroidInterstitialAdUnitID = "interstitial-unit";
        // The events from both calls go into one list in the order they are raised, and the list
        // ends with FAILED from the empty-id call.
        Assert.Equal(new[] { InterstitialEvent.OPENED, InterstitialEvent.CLOSED, InterstitialEvent.LOADED, InterstitialEvent.FAILED }, events);
    }

    [Fact]
    public void RewardedVideoRewardsAndAnEmptyAdUnitFailsAfterLoadAttempts()
    {
        Scene.Build();
        var ads = GoogleMobileAdsManager.Instance;
        var events = new List<RewardedVideoEvent>();
        ads.ShowRewardedVideo(events.Add);
        ads.AndroidRewardedVideoAdUnitID = "";
        var failed = Output(() => ads.ShowRewardedVideo(events.Add));
        ads.AndroidRewardedVideoAdUnitID = "rewarded-video-unit";
        Assert.Equal(new[] { RewardedVideoEvent.OPENED, RewardedVideoEvent.REWARDED, RewardedVideoEvent.CLOSED, RewardedVideoEvent.FAILED }, events);
        // The single show with an empty id must log the failed-to-load handler exactly twice, so
        // loading is attempted twice before FAILED is raised.
        Assert.Equal(2, failed.Split('\n').Count(l => l.StartsWith("HandleRewardBasedVideoFailedToLoad")));
    }
}
