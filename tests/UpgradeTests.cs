/*
 * Upgrades the hand gun by tapping the upgrade button and checks the gun's stats, the slider
 * fills, the texts and the alert panel. The assembly attribute turns off parallel test runs across
 * all classes, which share static state such as the Instance singletons and
 * PrefsManager.zTagsAmount.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UpgradeTests
{
    [Fact]
    public void UpgradeSpendsZTagsUntilTheGunIsMaxedAndShowsTheAlertWhenTooFew()
    {
        Scene.Build();
        var ui = UIController.Instance;
        var gun = Scene.handGunStats;
        PrefsManager.zTagsAmount = 120;

        // With 120 zTags the first upgrade costs 100, leaving "20". Damage becomes 35 and capacity
        // 11, and the next cost reads 150. The fills are 35/50 = 0.7 and 11/15.
        Scene.Tap(ui.upgradeGunButton);
        Assert.Equal((35f, 11), (gun.damage, gun.magCapacity));
        Assert.Equal((0.7f, 11f / 15), (ui.damageSliderImage.fillAmount, ui.capacitySliderImage.fillAmount));
        Assert.Equal(("20", "150"), (ui.zTagsAmountText.text, ui.upgradeGunCost.text));
        Assert.False(UIAlertController.Instance.gunUpgradeAlertPanel.activeSelf);

        // 20 zTags is less than the 150 cost, so the alert opens and neither the stats nor the
        // balance change.
        Scene.Tap(ui.upgradeGunButton);
        Assert.True(UIAlertController.Instance.gunUpgradeAlertPanel.activeSelf);
        Assert.Equal((35f, 11, 20), (gun.damage, gun.magCapacity, PrefsManager.zTagsAmount));

        // 350 pays 150 and then 200, which leaves 0 and maxes the gun. The cost text goes blank
        // and the button is disabled.
        PrefsManager.zTagsAmount = 350;
        Scene.Tap(ui.upgradeGunButton);
        Scene.Tap(ui.upgradeGunButton);
        Assert.Equal((50f, 15), (gun.damage, gun.magCapacity));
        Assert.Equal((1f, 1f), (ui.damageSliderImage.fillAmount, ui.capacitySliderImage.fillAmount));
        Assert.Equal(("0", ""), (ui.zTagsAmountText.text, ui.upgradeGunCost.text));
        Assert.False(ui.upgradeGunButton.interactable);
    }
}
