using System.Collections.Generic;
using UnityEngine;

public class UtilityTools : MonoBehaviour
{
    public static UtilityTools instance;

    ///the weapon prefabs the weapons manager spawns
    public List<GameObject> weapons = new List<GameObject>();

    ///the swap button sprites
    public Sprite m4A1;
    public Sprite DEagle;

    void Awake()
    {
        instance = this;
    }
}
