/*
 * Exercises firing, reloading, swapping, the crosshair colour and weapon sway by running simulated
 * time and input. Start builds the scene, runs it for half a second and returns the active weapon
 * script. ZombieTests reuses it too.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests
{
    internal static Weapon Start()
    {
        Scene.Build();
        Scene.Run(0.5f);
        return WeaponsManager.Instance.weaponScript;
    }

    [Fact]
    public void FireSpendsABulletAShotAtTheFireRateAndTheLastShotReloads()
    {
        var weapon = Start();
        // Two calls at the same moment spend only one bullet (8 to 7), because the fire rate
        // blocks the second.
        weapon.FireCheck();
        weapon.FireCheck();
        Assert.Equal("7", weapon.currentBulletsText.text);
        // Seven more shots, 0.3 s apart, empty the magazine. The last one starts a reload, which
        // moves 8 rounds out of the 24 in reserve, leaving 16.
        for (int shot = 0; shot < 7; shot++)
        {
            Scene.Run(0.3f);
            weapon.FireCheck();
        }
        Assert.Equal(0, weapon.currentBullets);
        Scene.Run(1.6f);
        Assert.Equal(("8", "16"), (weapon.currentBulletsText.text, weapon.bulletsLeftText.text));
    }

    [Fact]
    public void KeyRTheReloadButtonAndFiringOnAnEmptyMagazineReloadWhenTheAnimationEnds()
    {
        var weapon = Start();
        weapon.FireCheck();
        // After 1 s the count is still 7, so the refill only happens when the reload animation
        // finishes, before 1.6 s.
        Input.PressKey(KeyCode.R);
        Scene.Run(1f);
        Assert.Equal(7, weapon.currentBullets);
        Scene.Run(0.6f);
        Assert.Equal((8, 23), (weapon.currentBullets, weapon.bulletsLeft));

        weapon.FireCheck();
        Scene.Tap(HUDController.Instance.reloadButton);
        Scene.Run(1.6f);
        Assert.Equal((8, 22), (weapon.currentBullets, weapon.bulletsLeft));

        // Firing with a magazine forced to 0 starts a reload, which takes 8 from the 22 in reserve
        // and leaves 14.
        weapon.currentBullets = 0;
        weapon.FireCheck();
        Scene.Run(1.6f);
        Assert.Equal((8, 14), (weapon.currentBullets, weapon.bulletsLeft));
    }

    [Fact]
    public void SwapChangesWeaponAfterTheAnimationsAndRefusesWhileSwapping()
    {
        Start();
        var manager = WeaponsManager.Instance;
        var swapButton = manager.swapWeaponButton.GetComponent<Button>();
        // The button sprite changes as soon as it is tapped. The rifle is active 0.6 s later.
        Scene.Tap(swapButton);
        Assert.Equal("Desert Eagle", manager.swapWeaponButton.GetComponent<Image>().sprite.name);
        Scene.Run(0.6f);
        Assert.Equal("Rifle", manager.activeWeapon.tag);
        // The swap is still in progress here, so both this shot and this tap are refused, and the
        // rifle stays at 30 rounds.
        manager.weaponScript.FireCheck();
        Scene.Tap(swapButton);
        Scene.Run(1f);
        Assert.Equal(("Rifle", "30"), (manager.activeWeapon.tag, manager.weaponScript.currentBulletsText.text));

        // Once the swap has finished, a tap switches back, and the button sprite returns to M4A1.
        Scene.Tap(swapButton);
        Scene.Run(1.1f);
        Assert.Equal(("Hand Gun", "M4A1"), (manager.activeWeapon.tag, manager.swapWeaponButton.GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void CrossHairIsRedOnTheZombieAndWhiteOnTheWall()
    {
        Start();
        Assert.Equal("red", Scene.CrossHairColour());
        // The scene starts with the aim on the zombie. The colour follows the new aim after one
        // frame.
        Scene.Aim(false);
        Scene.Run(Scene.frame);
        Assert.Equal("white", Scene.CrossHairColour());
    }

    [Fact]
    public void MouseMovementSwaysTheWeaponHolderAtMostMaxAmountAndItComesBack()
    {
        Start();
        var holder = WeaponsManager.Instance.weaponHolder;
        // Holding Mouse X at 50 pushes the holder to the negative maxAmount and no further. With
        // the input at 0 it returns to x = 0 within three decimals.
        Input.SetAxis("Mouse X", 50);
        Scene.Run(2);
        Assert.Equal(-holder.GetComponent<WeaponSway>().maxAmount, holder.localPosition.x, 3);
        Input.SetAxis("Mouse X", 0);
        Scene.Run(3);
        Assert.Equal(0, holder.localPosition.x, 3);
    }
}
