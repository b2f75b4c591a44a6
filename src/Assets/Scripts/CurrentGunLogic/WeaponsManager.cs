using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Single instance that toggles between the first child tagged "Hand Gun" and the first tagged
/// "Rifle".
/// </summary>
public class WeaponsManager : MonoBehaviour
{

    public Transform weaponHolder;

    List<GameObject> weapons = new List<GameObject>();

    [HideInInspector]
    public GameObject activeWeapon;
    public Weapon weaponScript;

    public GameObject swapWeaponButton;

    GameObject toBeActive;

    public bool isSwapping = false;

    Animator animator;

    float length;


    public static WeaponsManager Instance;

    public Transform shootPoint;

    void Awake()
    {
        // A duplicate removes only this component; its game object stays.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start()
    {

        ///spawning all the weapons and storing them in a list
        for (int i = 0; i < UtilityTools.instance.weapons.Count; i++)
        {
            GameObject g = Instantiate(UtilityTools.instance.weapons[i], weaponHolder);
            g.SetActive(false);
        }

        swapWeaponButton.GetComponent<Image>().sprite = UtilityTools.instance.m4A1;
        
        ///adding to the children to the list for searching and retrieving different weapons
        for (int i = 0; i < weaponHolder.childCount; i++)
        {
            weapons.Add(weaponHolder.GetChild(i).gameObject);
        }

        ///initializing the first weapon since we don't start with any of them
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].CompareTag("Hand Gun"))
            {
                weapons[i].SetActive(true);
                activeWeapon = weapons[i];
                weaponScript = activeWeapon.GetComponent<Weapon>();
                break;
            }


        }
    }

    // Update is called once per frame
    void Update()
    {


    }



    /// <summary>
    /// Waits out the outgoing weapon's "draw reverse" and then activates the new weapon. isSwapping
    /// stays true for the length of the new weapon's current state as well.
    /// </summary>
    IEnumerator SwitchWeapon(GameObject toBeActive)
    {

        ///While swapping the weapon we don't want to shoot or change the weapon again
        isSwapping = true;

        yield return new WaitForSeconds(length);


        ///switching the weapons
        activeWeapon.SetActive(false);
        activeWeapon = toBeActive;
        weaponScript = activeWeapon.GetComponent<Weapon>();
        activeWeapon.SetActive(true);

        ///resetting the length to the received animation length from the new active weapon 
        length = activeWeapon.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;

        ///invoking wait for swap
        StartCoroutine(SetSwappingBool(length));
    }

    IEnumerator SetSwappingBool(float len)
    {
        yield return new WaitForSeconds(len);
        isSwapping = false;


    }


    public void SwapWeaponsUIButton()
    {
        // Prevents stacking swap coroutines while one is running.
        if (isSwapping || FPSExtender.Instance.isPlayerDead)
            return;

        ///if we are holding the handgun now we want to swap to the rifle
        if (activeWeapon.CompareTag("Hand Gun"))
        {

            animator = activeWeapon.GetComponent<Animator>();
            animator.Play("draw reverse");
            length = animator.GetCurrentAnimatorStateInfo(0).length;

            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].CompareTag("Rifle"))
                {
                    toBeActive = weapons[i];
                    break;
                }


            }
            // The button shows the weapon a press will switch to.
            swapWeaponButton.GetComponent<Image>().sprite = UtilityTools.instance.DEagle;

            StartCoroutine(SwitchWeapon(toBeActive));
        }
        ///else if we are holding the rifle we want to swap to the hand gun
        else if (activeWeapon.CompareTag("Rifle"))
        {

            animator = activeWeapon.GetComponent<Animator>();
            animator.Play("draw reverse");
            length = animator.GetCurrentAnimatorStateInfo(0).length;

            for (int i = 0; i < weapons.Count; i++)
            {
                if (weapons[i].CompareTag("Hand Gun"))
                {
                    toBeActive = weapons[i];
                    break;
                }


            }
            swapWeaponButton.GetComponent<Image>().sprite = UtilityTools.instance.m4A1;

            StartCoroutine(SwitchWeapon(toBeActive));
        }
    }

    public void UndrawCurrentWeapon()
    {
        // Goes through Instance, which is this object while the singleton holds.
        Instance.activeWeapon.SetActive(false);
    }
    
    IEnumerator SetOffCurrentWeaponWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        activeWeapon.SetActive(false);
    }



}
