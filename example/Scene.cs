using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// Builds what the game's scene file would hold, and runs its frames.
public static class Scene
{
    public const float frame = 1f / 64;

    public static InventoryGun handGunStats;

    public static void Build()
    {
        Engine.NewScene();

        handGunStats = Gun("Desert Eagle", 25, 8, 50, 15, 10, 3, new[] { 100, 150, 200 });

        ///menu: the gun upgrade screen
        var menu = new GameObject("Menu");
        var ui = menu.AddComponent<UIController>();
        ui.damageSliderImage = Add<Image>("Damage Slider", menu);
        ui.capacitySliderImage = Add<Image>("Capacity Slider", menu);
        ui.upgradeGunCost = Add<Text>("Upgrade Gun Cost", menu);
        ui.upgradeGunButton = Add<Button>("Upgrade Gun Button", menu);
        ui.zTagsAmountText = Add<Text>("zTags Amount", menu);
        ui.audioSource = menu.AddComponent<AudioSource>();
        ui.upgradeGunButton.onClick.AddListener(handGunStats.UpgradeGun);
        ui.damageSliderImage.fillAmount = handGunStats.ReturnFillAmount(handGunStats.damage, handGunStats.maxDamage);
        ui.capacitySliderImage.fillAmount = handGunStats.ReturnFillAmount(handGunStats.magCapacity, handGunStats.maxCapacity);
        ui.upgradeGunCost.text = handGunStats.upgradeCosts[0].ToString();
        ui.UpdateZTagsAmountUI();
        var alert = menu.AddComponent<UIAlertController>();
        alert.gunUpgradeAlertPanel = Add<Transform>("Gun Upgrade Alert", menu).gameObject;
        alert.gunUpgradeAlertPanel.SetActive(false);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / frame); i++)
        {
            Engine.Step(frame);
        }
    }

    public static void Tap(Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

    public static string UpgradeScreen()
    {
        var ui = UIController.Instance;
        return $"damage {handGunStats.damage}/{handGunStats.maxDamage}, capacity {handGunStats.magCapacity}/{handGunStats.maxCapacity}"
            + $" | sliders {ui.damageSliderImage.fillAmount:0.##} {ui.capacitySliderImage.fillAmount:0.##} | zTags {ui.zTagsAmountText.text}"
            + $" | cost '{ui.upgradeGunCost.text}' | button {(ui.upgradeGunButton.interactable ? "on" : "off")}"
            + $" | alert {(UIAlertController.Instance.gunUpgradeAlertPanel.activeSelf ? "shown" : "hidden")}";
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    static InventoryGun Gun(string name, float damage, int magCapacity, float maxDamage, int maxCapacity, float damageIncreaseFactor, int capacityIncreaseFactor, int[] upgradeCosts)
    {
        var gun = ScriptableObject.CreateInstance<InventoryGun>();
        gun.gunName = name;
        gun.damage = damage;
        gun.magCapacity = magCapacity;
        gun.maxDamage = maxDamage;
        gun.maxCapacity = maxCapacity;
        gun.damageIncreaseFactor = damageIncreaseFactor;
        gun.capacityIncreaseFactor = capacityIncreaseFactor;
        gun.upgradeCosts = upgradeCosts;
        return gun;
    }
}
