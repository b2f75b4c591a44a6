using UnityEngine;

/// <summary>
/// Moves the weapon opposite to mouse motion, limited to ±maxAmount, and eases it toward its start
/// position plus that offset.
/// </summary>
public class WeaponSway : MonoBehaviour
{



    // Amount of the sway
    public float amount;

    // Max amount of the sway when using the mouse cam
    public float maxAmount;

    // Smooth Amount of the sway
    public float smoothAmount;

    Vector3 initialPosition;

    // Use this for initialization
    void Start()
    {
        initialPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        float movementX = -Input.GetAxis("Mouse X") * amount;
        float movementY = -Input.GetAxis("Mouse Y") * amount;

        movementX = Mathf.Clamp(movementX, -maxAmount, maxAmount);
        movementY = Mathf.Clamp(movementY, -maxAmount, maxAmount);

        Vector3 finalSwayPosition = new Vector3(movementX, movementY, 0);
        // The factor is deltaTime*smoothAmount. With smoothAmount 6 at 60 fps, each frame closes
        // 10% of the remaining gap.
        transform.localPosition = Vector3.Lerp(transform.localPosition, initialPosition + finalSwayPosition, Time.deltaTime * smoothAmount);

    }
}
