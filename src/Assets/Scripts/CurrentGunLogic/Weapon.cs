using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Per-weapon firing, reloading and ammo display. Hits come from a sphere cast along the shared
/// shoot point, not from spawned bullets.
/// </summary>
public class Weapon : MonoBehaviour
{

    public int currentBullets;

    public Transform shootPoint;

    public float fireRate;

    public float range = 100f;

    public int bulletsPerMag = 30;
    public int bulletsLeft = 200;


    public ParticleSystem muzzleFlash;
    public AudioClip shootSound;

    public GameObject bulletImpact;
    public GameObject hitParticle;

    public GameObject bloodParticle;


    public float sphereRadius;


    //UI
    public Text bulletsLeftText;
    public Text currentBulletsText;
    public GameObject crossHair;
    public Transform bulletEmitter;
    public GameObject bulletPrefab;
    public float bulletMoveForce;
    public ParticleSystem bulletEjection;

    [SerializeField]

    float damageRate;

    [SerializeField]
    InventoryGun inventoryGunStats;

    private float firePressTime = 0;
    private float fireTimer;
    private Animator anim;
    private AudioSource audioSource;
    private bool isReloading = false;
    private bool isSwiping = false;
    private GameObject instantiatedCrossHair;
    private Animator crossHairAnim;

    private bool isFirePressed;
    private float fingerStartTime = 0.0f;
    private Vector2 fingerStartPos = Vector2.zero;

    private bool canInvoke = true;

    float minSwipeDist = 30;
    float maxSwipeTime = 10f;
    int fingerID = -2;

    /// <summary>
    /// The crosshair is created here because OnEnable runs before Start and already uses
    /// instantiatedCrossHair.
    /// </summary>
    void Awake()
    {
        ///spawning the crossHair that will be used
        instantiatedCrossHair = Instantiate(crossHair, HUDController.Instance.crossHairPoint);
        crossHairAnim = instantiatedCrossHair.GetComponent<Animator>();
        // The inspector value is replaced by the manager's shoot point. Weapons are spawned from
        // WeaponsManager.Start, so WeaponsManager.Instance is already set.
        shootPoint = WeaponsManager.Instance.shootPoint;

    }

    // Use this for initialization
    void Start()
    {
        ///updating the gun states from the inventory gun data
        bulletsPerMag = inventoryGunStats.magCapacity;
        damageRate = inventoryGunStats.damage;


        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        // The magazine starts full; the reserve in bulletsLeft is not drawn from.
        currentBullets = bulletsPerMag;

        bulletsLeftText.text = bulletsLeft.ToString();
        currentBulletsText.text = currentBullets.ToString();


        ///Listening to the HUD reload button which will be used
        ///for Android and iOS instead of "R" in Editor
        HUDController.Instance.reloadButton.onClick.AddListener(DoReload);
    }

    private void OnEnable()
    {
        instantiatedCrossHair.SetActive(true);
    }
    /// <summary>
    /// Checked because the crosshair may already be destroyed when this runs during teardown.
    /// </summary>
    private void OnDisable()
    {
        if (instantiatedCrossHair != null)
            instantiatedCrossHair.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;


        ///Checking if the hit object with the raycast (for customizing enemy needed) so we changeColors of the crosshair if we hit an enemy
        if (Physics.SphereCast(shootPoint.position, sphereRadius, shootPoint.transform.forward, out hit) == true)
        {
            if (hit.transform.gameObject.CompareTag("Enemy"))
            {
                instantiatedCrossHair.GetComponent<ColorChanger>().ColorChange(Color.red);
            }
            else
            {
                instantiatedCrossHair.GetComponent<ColorChanger>().ColorChange(Color.white);
            }
        }



        ///For the editor only
        if (Input.GetKeyDown(KeyCode.R))
        {
            DoReload();
        }



        ///fire control mechanism
        if (fireTimer < fireRate)
        {
            fireTimer += Time.deltaTime;
        }
    }


    ///FireCheck function is always called by the fire button on screen. either from native android/iOS button or an editor only button in the inspector.
    ///checks the weapon state if its swapping so we can't shoot or not. if there are bullets in the current mag we shoot, else, if there're bullets left in total we call the reload function.
    public void FireCheck()
    {
        if (WeaponsManager.Instance.isSwapping)
        {
            return;
        }
        // With an empty mag but a reserve left, a press starts a reload instead of firing.
        if (currentBullets > 0)
        {
            Fire();
        }
        else if (bulletsLeft > 0)
        {
            DoReload();
        }
    }

    private void FixedUpdate()
    {
        ///an fixed update to check if the current animation is the reload, so we can stop the shooting if we are
        AnimatorStateInfo currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        isReloading = (currentBaseState.IsName("reload"));
    }




    private void Fire()
    {
        ///fire control mechanism
        if (fireTimer < fireRate || currentBullets <= 0 || isReloading)
        {
            return;
        }

        ///customization needed - for enemies, shooting mechanism, doing damage and instantiating some FX (Particles)
        RaycastHit hit;
        // Effects and damage happen only on a hit, but a round is spent either way.
        if (Physics.SphereCast(shootPoint.position, sphereRadius, shootPoint.transform.forward, out hit) == true)
        {
            ///JUICE
            BulletEjection();

            ///for enemies
            if (hit.transform.gameObject.CompareTag("Enemy"))
            {
                ///pass the hit point so the enemy can react and select where to go (right, left of the hit point)
                hit.transform.GetComponent<HurtScript>().enemyController.bulletHitPoint = hit.point;
                hit.transform.GetComponent<HurtScript>().Hurt(damageRate);

                GameObject instantiatedBlood = Instantiate(bloodParticle, hit.point, Quaternion.identity);
                Destroy(instantiatedBlood, 1.5f);
            }
            else
            {
            }




        }

        ///fire animation and muzzle flash
        crossHairAnim.CrossFadeInFixedTime("CrossHair animation", 0.04f);
        anim.CrossFadeInFixedTime("fire", 0.005f);
        muzzleFlash.Play();

        ///sound
        PlayShootSound();
        ///bullets left
        currentBullets -= 1;

        // Reloads automatically after the last round. DoReload itself does nothing when the
        // reserve is empty.
        if (currentBullets <= 0)
        {
            DoReload();
        }

        ///fire control mechanism
        fireTimer = 0.0f;

        ///update bullets number on the screen
        UpdateBulletsText();
    }

    ///plays the shooting sound once
    private void PlayShootSound()
    {
        audioSource.PlayOneShot(shootSound);
    }



    ///called technically in the do reload function through the animation events (customized and named in AnimationEvents.cs script)
    public void Reload()
    {
        if (bulletsLeft <= 0)
        {
            return;
        }

        ///reload logic to retrieve the bullets back to the mag
        var bulletsToLoad = bulletsPerMag - currentBullets;
        var bulletsToDeduct = (bulletsLeft >= bulletsToLoad) ? bulletsToLoad : bulletsLeft;
        bulletsLeft -= bulletsToDeduct;
        currentBullets += bulletsToDeduct;


        ///update bullets number on the screen
        UpdateBulletsText();
    }


    private void DoReload()
    {
        ///reload animation if we can reload (we don't reload while already reloading)
        ///and if we are not dead or weapon are swapping
        if (isReloading || FPSExtender.Instance.isPlayerDead || WeaponsManager.Instance.isSwapping)
        {
            return;
        }

        ///reload logic
        if (currentBullets < bulletsPerMag && bulletsLeft > 0)
        {
            anim.CrossFadeInFixedTime("reload", 0.1f);
        }

    }

    ///for input to be used after the reloading/picking up items from the world
    public void invokeMovement()
    {
        canInvoke = true;
    }

    public void UpdateBulletsText()
    {
        bulletsLeftText.text = bulletsLeft.ToString();     
        currentBulletsText.text = currentBullets.ToString();


    }

    void BulletEjection()
    {
        ///If an emission shape is attached to this game object, the particle
        ///system will emit particles from the shape’s volume or surface.

        ///In our case we want to normalize this emission shape to the bulletEmmiter gameobject we have.
        if (bulletEjection.loop)
            return;
        if (firePressTime >= 0.08f)
        {
            bulletEjection.loop = true;
        }
        else
        {
            bulletEjection.Stop();
            bulletEjection.Play();
        }
    }

    /// <summary>
    /// True when any UI raycast target lies under the current pointer position.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
