using System;
using UnityEngine;

Scene.Build();
Scene.Run(0.5f);
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ');
    Console.WriteLine("> " + line.Trim());
    switch (words[0])
    {
        case "ztags":
            PrefsManager.zTagsAmount = int.Parse(words[1]);
            UIController.Instance.UpdateZTagsAmountUI();
            Console.WriteLine(Scene.UpgradeScreen());
            break;
        case "upgrade":
            Scene.Tap(UIController.Instance.upgradeGunButton);
            Console.WriteLine(Scene.UpgradeScreen());
            break;
        default:
            Console.WriteLine("commands: ztags N | upgrade");
            break;
    }
}
