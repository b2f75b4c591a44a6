using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float health = 100f;

    ///how far the zombie steps aside when it is shot
    public float stepLength = 0.2f;

    [HideInInspector]
    public Vector3 bulletHitPoint;

    void Update()
    {
        ///stepping away from the side the bullet hit
        if (bulletHitPoint != Vector3.zero)
        {
            float direction = (bulletHitPoint.x < transform.position.x) ? 1 : -1;
            transform.position += new Vector3(direction * stepLength, 0, 0);
            bulletHitPoint = Vector3.zero;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            FPSExtender.Instance.isPlayerDead = true;
            WeaponsManager.Instance.UndrawCurrentWeapon();
        }
    }
}
