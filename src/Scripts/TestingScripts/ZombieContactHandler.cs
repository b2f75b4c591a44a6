/*
 * Passes each trigger entry on this object's collider to the assigned EnemyController's
 * OnTriggerEnter.
 */
using UnityEngine;

public class ZombieContactHandler : MonoBehaviour
{

    public EnemyController _controller;

    void OnTriggerEnter(Collider other)
    {
        _controller.OnTriggerEnter(other);
    }

}
