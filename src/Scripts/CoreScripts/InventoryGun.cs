using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runtime edits change this shared asset. Every Weapon that references it reads the new values in
/// its Start.
/// </summary>
[CreateAssetMenu(fileName = "Inventory Gun Data", menuName = "Inventory Gun")]
public class InventoryGun : ScriptableObject
{
    public string gunName;
    public Sprite gunImage;

    [Header("Gun Current Statistics")]
    public float damage;
    public float fireRate;
    public int magCapacity;

    [Header("Gun Max Statistics")]
    public float maxDamage;
    public float maxFireRate;
    public int maxCapacity;

    [Header ("Upgrade Increase Factors")]
    public float damageIncreaseFactor;
    public int capacityIncreaseFactor;

    public int[] upgradeCosts;

    public int upgradeCostIndex;

    /// <summary>
    /// Each call spends the current cost and raises damage and capacity toward their maximums.
    /// </summary>
    public void UpgradeGun()
    {
        ///Checking if player has more zTags than the next gun upgrade cost
        if (PrefsManager.zTagsAmount < upgradeCosts[upgradeCostIndex])
        {
            UIAlertController.Instance.ShowGunUpgradeAlert();
            return;
        }


        ///gun damage increase logic, 
        ///if the max damage - gun damage is larger than the upgradable factor, we simply add the factor to the gun damage.
        if (damage < maxDamage)
        {
            // The net effect is min(damage + factor, max). For example, max 50, damage 45, factor
            // 10 gives 50.
            if (maxDamage - damage >= damageIncreaseFactor)
            {
                damage += damageIncreaseFactor;
            }
            ///else if the difference between max and gun damage is LESS than the factor 
            ///we calculate the difference and add it only, not the whole thing
            else if(maxDamage - damage < damageIncreaseFactor)
            {
                var damageDifference = maxDamage - damage;
                damage += damageDifference;
            }
        }


        ///Gun capacity increase logic, 
        ///if the max capacity - gun current capacity is larger than the upgradable factor, we simply add the factor to the gun capacity.
        if (magCapacity < maxCapacity)
        {
            // The same clamp applies to capacity: max 40, capacity 36, factor 8 gives 40.
            if (maxCapacity - magCapacity >= capacityIncreaseFactor)
            {
                magCapacity += capacityIncreaseFactor;
            }
            ///else if the difference between max and gun capacity is LESS than the factor 
            ///we calculate the difference and add it only, not the whole thing
            else if (maxCapacity - magCapacity < capacityIncreaseFactor)
            {
                var capacityDifference = maxCapacity - magCapacity;
                magCapacity += capacityDifference;
            }
        }


        ///Updating the display
        var damageCalculation = damage / maxDamage;
        UIController.Instance.damageSliderImage.fillAmount = damageCalculation;

        var capacityCalculation = (float)magCapacity / maxCapacity;
        UIController.Instance.capacitySliderImage.fillAmount = capacityCalculation;


        ///Updating the player's ZTags value list 
        PrefsManager.zTagsAmount -= upgradeCosts[upgradeCostIndex];
        UIController.Instance.UpdateZTagsAmountUI();
        upgradeCostIndex++;
        UIController.Instance.PlayUpgradeTapSound();

        //Maxed out the gun upgrade level
        if (upgradeCostIndex < upgradeCosts.Length)
        {
            UIController.Instance.upgradeGunCost.text = upgradeCosts[upgradeCostIndex].ToString();       
        }
        else
        {
            UIController.Instance.upgradeGunButton.interactable = false;
            UIController.Instance.upgradeGunCost.text = string.Empty;
        }

    }

    /// <summary>
    /// Same ratio as the slider fills above; maxValue must be non-zero.
    /// </summary>
    public float ReturnFillAmount(float currentValue, float maxValue)
    {
        return currentValue / maxValue;
    }
}
