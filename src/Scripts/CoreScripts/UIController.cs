/*
 * Holds the gun upgrade screen's widgets and audio, reached through a static Instance set in
 * Awake. The zTags label changes only when UpdateZTagsAmountUI rereads the stored count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController Instance;

    [Header("Gun Upgrade")]
    public Image damageSliderImage;
    public Image capacitySliderImage;
    public Text upgradeGunCost;
    public Button upgradeGunButton;

    public Text zTagsAmountText;

    public AudioSource audioSource;
    public AudioClip upgradeTapSound;

    void Awake()
    {
        Instance = this;
    }

    public void UpdateZTagsAmountUI()
    {
        zTagsAmountText.text = PrefsManager.zTagsAmount.ToString();
    }

    public void PlayUpgradeTapSound()
    {
        audioSource.PlayOneShot(upgradeTapSound);
    }
}
