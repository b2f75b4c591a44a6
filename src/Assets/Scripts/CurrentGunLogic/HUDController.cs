/*
 * Exposes the crosshair anchor and reload button through a static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
    public static HUDController Instance;

    public Transform crossHairPoint;

    public Button reloadButton;

    void Awake()
    {
        Instance = this;
    }
}
