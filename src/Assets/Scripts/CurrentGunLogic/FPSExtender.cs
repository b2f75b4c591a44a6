/*
 * Holds the player's dead flag behind a static instance set in Awake.
 */
using UnityEngine;

public class FPSExtender : MonoBehaviour
{
    public static FPSExtender Instance;

    public bool isPlayerDead = false;

    void Awake()
    {
        Instance = this;
    }
}
