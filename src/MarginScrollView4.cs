/*
 * Each LateUpdate clamps this RectTransform's anchored y to -30..MAXY and restores the x read at
 * Start; with MAXY 1600, a y of 1700 becomes 1600.
 */
using UnityEngine;

public class MarginScrollView4 : MonoBehaviour
{

    RectTransform Scroll;
    float posY = 256;
    float posX = -258;
    [SerializeField]
    public float MAXY = 1600;

    void Start()
    {
        Scroll = this.GetComponent<RectTransform>();
        posX = Scroll.anchoredPosition.x;
    }

    void LateUpdate()
    {
        posY = Scroll.anchoredPosition.y;
        posY = Mathf.Clamp(posY, -30, MAXY);
        posY = Mathf.Max(posY, -30);
        posY = Mathf.Min(posY, MAXY);
        Scroll.anchoredPosition = new Vector2(posX, posY);
    }

}
