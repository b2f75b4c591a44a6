/*
 * Shoots the zombie and walks it into the player, using WeaponTests.Start for setup. It checks
 * health, the sideways step, the blood effect, the zombie's death and the player's death.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ZombieTests
{
    [Fact]
    public void ShotsHurtTheZombieMoveItAwayFromTheHitSideAndKillIt()
    {
        var weapon = WeaponTests.Start();
        var zombie = Scene.zombie.transform;
        // The hit lands to the left of the zombie at x = 0.2, so it steps +0.2 to 0.4 and loses 25
        // health.
        zombie.position = new Vector3(0.2f, 0, 10);
        weapon.FireCheck();
        Scene.Run(0.3f);
        Assert.Equal((75f, 0.4f), (zombie.GetComponent<EnemyController>().health, zombie.position.x));
        Assert.Single(Engine.Objects, o => o.name == "Blood(Clone)");

        // At -0.2 the hit is to its right, so it steps -0.2 to -0.4.
        zombie.position = new Vector3(-0.2f, 0, 10);
        weapon.FireCheck();
        Scene.Run(0.3f);
        Assert.Equal((50f, -0.4f), (zombie.GetComponent<EnemyController>().health, zombie.position.x));
        // Two more 25-point shots bring health from 50 to 0 and destroy the zombie. Its blood
        // effect is gone within 1.5 s.
        for (int shot = 0; shot < 2; shot++)
        {
            weapon.FireCheck();
            Scene.Run(0.3f);
        }
        Assert.True(Scene.zombie == null);
        Scene.Run(1.5f);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Blood(Clone)");
    }

    [Fact]
    public void ContactKillsThePlayerPutsTheWeaponAwayAndRefusesReloadAndSwap()
    {
        var weapon = WeaponTests.Start();
        var manager = WeaponsManager.Instance;
        weapon.FireCheck();
        // Contact marks the player dead and puts away the weapon, which hides the crosshair.
        Scene.ZombieWalksUp();
        Assert.True(FPSExtender.Instance.isPlayerDead);
        Assert.Equal((false, "none"), (manager.activeWeapon.activeSelf, Scene.CrossHairColour()));

        // Once the player is dead, reload and swap do nothing: the magazine stays at 7 and the
        // hand gun remains, with no swap started.
        Scene.Tap(HUDController.Instance.reloadButton);
        Scene.Tap(manager.swapWeaponButton.GetComponent<Button>());
        Scene.Run(2);
        Assert.Equal((7, "Hand Gun", false), (weapon.currentBullets, manager.activeWeapon.tag, manager.isSwapping));
    }
}
