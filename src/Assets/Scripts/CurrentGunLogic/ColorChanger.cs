using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour
{
    ///changes the color of the crossHair image
    public void ColorChange(Color color)
    {
        GetComponent<Image>().color = color;
    }
}
