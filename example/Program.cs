/*
 * Runs the game scripts from the console. It builds the scene, plays half a second of frames and
 * prints the status. It then reads one command per line until input ends. Upgrade, leaderboard and
 * ad commands print their own result and skip the frame step. The other commands act on the
 * weapon, player or zombie, then run one more frame and print the status again.
 */
using System;
using System.Globalization;
using UnityEngine;

Scene.Build();
Scene.Run(0.5f);
Console.WriteLine(Scene.Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting on single spaces means doubled spaces give empty words, and an empty line gives
    // one empty word that falls through to the help text.
    var words = line.Trim().Split(' ');
    // The invariant culture makes '0.5' parse the same under any locale; a missing or malformed
    // number throws and is not caught here.
    float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
    Console.WriteLine("> " + line.Trim());
    switch (words[0])
    {
        case "ztags":
            PrefsManager.zTagsAmount = int.Parse(words[1]);
            UIController.Instance.UpdateZTagsAmountUI();
            Console.WriteLine(Scene.UpgradeScreen());
            continue;
        case "upgrade":
            Scene.Tap(UIController.Instance.upgradeGunButton);
            Console.WriteLine(Scene.UpgradeScreen());
            continue;
        case "leaderboard":
            LeaderboardHandler.ShowLeaderboard();
            continue;
        case "score":
            // 'kills' picks the kills board, and any other word picks the distance board.
            LeaderboardHandler.PostScore(words[1] == "kills" ? LeaderboardHandler.aftermathKills : LeaderboardHandler.aftermathDistance, int.Parse(words[2]));
            continue;
        case "banner":
            GoogleMobileAdsManager.Instance.ShowBanner();
            continue;
        case "hide":
            GoogleMobileAdsManager.Instance.HideBanner();
            continue;
        case "interstitial":
            GoogleMobileAdsManager.Instance.ShowInterstitial(e => Console.WriteLine("interstitial callback: " + e));
            continue;
        case "rewarded":
            GoogleMobileAdsManager.Instance.ShowRewardedVideo(e => Console.WriteLine("rewarded video callback: " + e));
            continue;
        case "fire":
            WeaponsManager.Instance.weaponScript.FireCheck();
            break;
        case "reload":
            Scene.Tap(HUDController.Instance.reloadButton);
            break;
        case "r":
            // The key counts as down only for the single frame run below, which clears it.
            Input.PressKey(KeyCode.R);
            break;
        case "swap":
            Scene.Tap(WeaponsManager.Instance.swapWeaponButton.GetComponent<UnityEngine.UI.Button>());
            break;
        case "aim":
            Scene.Aim(words[1] == "enemy");
            break;
        case "mouse":
            Input.SetAxis("Mouse X", Number(1));
            Input.SetAxis("Mouse Y", Number(2));
            Scene.Run(0.25f);
            Input.SetAxis("Mouse X", 0);
            Input.SetAxis("Mouse Y", 0);
            break;
        case "zombie":
            Scene.ZombieWalksUp();
            break;
        case "wait":
            Scene.Run(Number(1));
            break;
        default:
            Console.WriteLine("commands: ztags N | upgrade | fire | reload | r | swap | aim enemy | aim away | mouse X Y | zombie | wait S"
                + " | leaderboard | score distance|kills N | banner | hide banner | interstitial | rewarded");
            continue;
    }
    Scene.Run(Scene.frame);
    Console.WriteLine(Scene.Status());
}
