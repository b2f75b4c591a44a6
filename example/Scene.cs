/*
 * Creates in code the objects and field links that the game's scripts would get from a Unity
 * scene, then lets the console host drive them. Build must come first: it clears the previous
 * scene and wires every script's references. It also makes one hand gun stats object that the
 * upgrade menu and the hand gun prefab share. Run and ZombieWalksUp advance the frame loop, which
 * is when Start, Update, coroutines and triggers happen. Tap and Aim act at once, and Status and
 * UpgradeScreen only read state.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// Builds what the game's scene file would hold, and runs its frames.
public static class Scene
{
    /// <summary>
    /// Length of one simulated frame; Run rounds a duration to whole frames of this size, so
    /// Run(0.5f) steps 32 frames.
    /// </summary>
    public const float frame = 1f / 64;

    public static InventoryGun handGunStats;
    /// <summary>
    /// Compared with == through the engine's Object operator, which counts a destroyed object as
    /// null, so once the zombie is destroyed the null checks in Aim, ZombieWalksUp and Status take
    /// the dead branch.
    /// </summary>
    public static GameObject zombie;

    public static void Build()
    {
        Engine.NewScene();

        handGunStats = Gun("Desert Eagle", 25, 8, 50, 15, 10, 3, new[] { 100, 150, 200 });

        ///menu: the gun upgrade screen
        var menu = new GameObject("Menu");
        // AddComponent on an active object runs Awake at once, so UIController.Instance is usable
        // from here on. Awake still sees these fields unset, because they are assigned afterwards.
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
        // Add<Transform> returns the child's own Transform, so its gameObject is the new child
        // itself, which then starts hidden.
        alert.gunUpgradeAlertPanel = Add<Transform>("Gun Upgrade Alert", menu).gameObject;
        alert.gunUpgradeAlertPanel.SetActive(false);

        ///HUD and player
        var hud = new GameObject("HUD").AddComponent<HUDController>();
        hud.crossHairPoint = Add<Transform>("CrossHair Point", hud.gameObject);
        hud.reloadButton = Add<Button>("Reload Button", hud.gameObject);
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<FPSExtender>();
        player.AddComponent<SphereCollider>();

        ///the weapons and their crossHair, inactive prefabs as in the project's assets
        var crossHair = Prefab("CrossHair");
        var blood = Prefab("Blood");
        crossHair.AddComponent<Image>();
        crossHair.AddComponent<Animator>();
        crossHair.AddComponent<ColorChanger>();
        var tools = new GameObject("Utility Tools").AddComponent<UtilityTools>();
        tools.m4A1 = new Sprite { name = "M4A1" };
        tools.DEagle = new Sprite { name = "Desert Eagle" };
        tools.weapons.Add(Weapon("Hand Gun", handGunStats, 0.25f, 24));
        tools.weapons.Add(Weapon("Rifle", Gun("M4A1", 15, 30, 30, 45, 5, 5, new[] { 150, 250, 400 }), 0.1f, 90));
        foreach (var weapon in tools.weapons.Select(w => w.GetComponent<Weapon>()))
        {
            weapon.crossHair = crossHair;
            weapon.bloodParticle = blood;
            weapon.bulletsLeftText = Add<Text>("Bullets Left", hud.gameObject);
            weapon.currentBulletsText = Add<Text>("Current Bullets", hud.gameObject);
        }

        // WeaponsManager's Awake runs here, before shootPoint, weaponHolder and the swap button
        // are assigned below; its Start waits for the first Step, by which time they are set.
        var manager = new GameObject("Weapons Manager").AddComponent<WeaponsManager>();
        manager.shootPoint = Add<Transform>("Shoot Point", player);
        var sway = Add<WeaponSway>("Weapon Holder", manager.gameObject);
        sway.amount = 0.02f;
        sway.maxAmount = 0.06f;
        sway.smoothAmount = 6;
        manager.weaponHolder = sway.transform;
        manager.swapWeaponButton = Add<Image>("Swap Weapon Button", manager.gameObject).gameObject;
        manager.swapWeaponButton.AddComponent<Button>().onClick.AddListener(manager.SwapWeaponsUIButton);

        ///a zombie ahead of the player and a wall to the side
        zombie = new GameObject("Zombie") { tag = "Enemy" };
        // Ten units along +z, the shoot point's starting forward, so the gun faces the zombie
        // before any aim command.
        zombie.transform.position = new Vector3(0, 0, 10);
        zombie.AddComponent<SphereCollider>();
        var enemy = zombie.AddComponent<EnemyController>();
        zombie.AddComponent<HurtScript>().enemyController = enemy;
        // Only pairs with a trigger raise OnTriggerEnter in the frame loop, so this radius-1
        // child, not the zombie's solid sphere, meets the player. Against the player's 0.5 sphere
        // it fires once the centres are under 1.5 apart.
        var contact = Add<SphereCollider>("Contact", zombie);
        contact.isTrigger = true;
        contact.radius = 1;
        contact.gameObject.AddComponent<ZombieContactHandler>()._controller = enemy;
        var wall = new GameObject("Wall").AddComponent<SphereCollider>();
        wall.transform.position = new Vector3(10, 0, 0);
        wall.radius = 2;

        ///Google Play Games and Google Mobile Ads; the ads manager is kept across scenes
        LeaderboardHandler.Activate();
        var ads = new GameObject("Google Mobile Ads").AddComponent<GoogleMobileAdsManager>();
        // The ads stubs fail any load whose unit id is null or empty, so these must be set for ads
        // to load.
        ads.AndroidBannerAdUnitID = "banner-unit";
        ads.AndroidInterstitialAdUnitID = "interstitial-unit";
        ads.AndroidRewardedVideoAdUnitID = "rewarded-video-unit";
        ads.loadAttempts = 2;
    }

    public static void Run(float seconds)
    {
        // Rounds to the nearest whole frame, with halves going to even: 0.25 s is exactly 16
        // frames, while half a frame or less steps none.
        for (int i = 0; i < Math.Round(seconds / frame); i++)
        {
            Engine.Step(frame);
        }
    }

    /// <summary>
    /// Goes through OnPointerClick, so a button whose interactable is off ignores the tap.
    /// </summary>
    public static void Tap(Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

    public static void Aim(bool atZombie)
    {
        var shootPoint = WeaponsManager.Instance.shootPoint;
        // Aims from the shoot point straight at the zombie; with no zombie left, or for 'aim
        // away', it points along +x toward the wall.
        shootPoint.forward = (atZombie && zombie != null) ? zombie.transform.position - shootPoint.position : new Vector3(1, 0, 0);
    }

    public static void ZombieWalksUp()
    {
        // Each frame moves the zombie 5% of the remaining way, so 0.95^n of the 10-unit gap is
        // left after n frames. The gap drops below the 1.5 contact reach at n = 37 (10 × 0.95^37 ≈
        // 1.498). The loop also stops after 200 frames, or earlier if the zombie is destroyed or
        // the player is marked dead.
        for (int i = 0; i < 200 && zombie != null && !FPSExtender.Instance.isPlayerDead; i++)
        {
            zombie.transform.position = Vector3.Lerp(zombie.transform.position, FPSExtender.Instance.transform.position, 0.05f);
            Engine.Step(frame);
        }
    }

    public static string CrossHairColour()
    {
        var crossHairPoint = HUDController.Instance.crossHairPoint;
        var shown = Enumerable.Range(0, crossHairPoint.childCount).Select(i => crossHairPoint.GetChild(i).gameObject).FirstOrDefault(c => c.activeSelf);
        return shown == null ? "none" : shown.GetComponent<Image>().color == Color.red ? "red" : "white";
    }

    public static string Status()
    {
        var manager = WeaponsManager.Instance;
        var weapon = manager.weaponScript;
        return $"{manager.activeWeapon.tag}{(manager.activeWeapon.activeSelf ? "" : " (put away)")}{(manager.isSwapping ? " (swapping)" : "")}"
            + $" | mag {weapon.currentBulletsText.text} left {weapon.bulletsLeftText.text} | crosshair {CrossHairColour()}"
            + $" | swap button {manager.swapWeaponButton.GetComponent<Image>().sprite.name} | weapon holder {manager.weaponHolder.localPosition}"
            + $" | zombie {(zombie == null ? "dead" : $"health {zombie.GetComponent<EnemyController>().health} at {zombie.transform.position}")}"
            + $" | player {(FPSExtender.Instance.isPlayerDead ? "dead" : "alive")}";
    }

    public static string UpgradeScreen()
    {
        var ui = UIController.Instance;
        return $"damage {handGunStats.damage}/{handGunStats.maxDamage}, capacity {handGunStats.magCapacity}/{handGunStats.maxCapacity}"
            + $" | sliders {ui.damageSliderImage.fillAmount:0.##} {ui.capacitySliderImage.fillAmount:0.##} | zTags {ui.zTagsAmountText.text}"
            + $" | cost '{ui.upgradeGunCost.text}' | button {(ui.upgradeGunButton.interactable ? "on" : "off")}"
            + $" | alert {(UIAlertController.Instance.gunUpgradeAlertPanel.activeSelf ? "shown" : "hidden")}";
    }

    /// <summary>
    /// Makes a named child of parent and returns its T. For Transform, the child's existing
    /// transform is returned, which is why GetComponent is tried before AddComponent.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// Builds an inactive weapon prefab tagged with its name, which Status prints. Idle is added
    /// first, so it is the animator's default. Reload plays for 1.5 s and then calls Reload on the
    /// object's scripts; fire and draw reverse just return to idle.
    /// </summary>
    static GameObject Weapon(string tag, InventoryGun stats, float fireRate, int bulletsLeft)
    {
        var prefab = Prefab(tag);
        prefab.tag = tag;
        var weapon = prefab.AddComponent<Weapon>();
        weapon.fireRate = fireRate;
        weapon.bulletsLeft = bulletsLeft;
        weapon.sphereRadius = 0.2f;
        weapon.muzzleFlash = prefab.AddComponent<ParticleSystem>();
        weapon.bulletEjection = prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<AudioSource>();
        var animator = prefab.AddComponent<Animator>();
        animator.AddState("idle", 0.5f);
        animator.AddState("fire", 0.125f);
        animator.AddState("reload", 1.5f, "Reload");
        animator.AddState("draw reverse", 0.5f);
        ///as Unity's serializer fills the private serialized field
        typeof(Weapon).GetField("inventoryGunStats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(weapon, stats);
        return prefab;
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
