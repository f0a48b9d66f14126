/*
 * Each LateUpdate clamps this RectTransform's anchored y to -20..MAXY and restores the x read at
 * Start; with MAXY 3000, a y of -45 becomes -20.
 */
using UnityEngine;

public class MarginScrollView5 : MonoBehaviour
{

    RectTransform Scroll;
    float posY = 256;
    float posX = -258;
    [SerializeField]
    public float MAXY = 3000;

    void Start()
    {
        Scroll = this.GetComponent<RectTransform>();
        posX = Scroll.anchoredPosition.x;
    }

    void LateUpdate()
    {
        posY = Scroll.anchoredPosition.y;
        posY = Mathf.Clamp(posY, -20, MAXY);
        posY = Mathf.Max(posY, -20);
        posY = Mathf.Min(posY, MAXY);
        Scroll.anchoredPosition = new Vector2(posX, posY);
    }

}
