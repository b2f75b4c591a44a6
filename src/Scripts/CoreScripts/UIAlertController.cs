/*
 * Shows the gun upgrade alert panel, reached through a static instance set in Awake.
 */
using UnityEngine;

public class UIAlertController : MonoBehaviour
{
    public static UIAlertController Instance;

    public GameObject gunUpgradeAlertPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowGunUpgradeAlert()
    {
        gunUpgradeAlertPanel.SetActive(true);
    }
}
