/*
 * Takes damage off the linked enemy's health and destroys its object once health reaches zero or
 * less.
 */
using UnityEngine;

public class HurtScript : MonoBehaviour
{
    public EnemyController enemyController;

    public void Hurt(float damage)
    {
        enemyController.health -= damage;

        if (enemyController.health <= 0)
        {
            Destroy(enemyController.gameObject);
        }
    }
}
