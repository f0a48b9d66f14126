/*
 * Each LateUpdate clamps this RectTransform's anchored y to 0..MAXY and restores the x read at
 * Start, so scrolling past either end or sideways is undone.
 */
using UnityEngine;

public class MarginScrollView3 : MonoBehaviour
{

    RectTransform Scroll;
    float posY = 256;
    float posX = -258;
    [SerializeField]
    public float MAXY = 4120;

    void Start()
    {
        Scroll = this.GetComponent<RectTransform>();
        posX = Scroll.anchoredPosition.x;
    }

    void LateUpdate()
    {
        posY = Scroll.anchoredPosition.y;
        posY = Mathf.Clamp(posY, 0, MAXY);
        posY = Mathf.Max(posY, 0);
        posY = Mathf.Min(posY, MAXY);
        Scroll.anchoredPosition = new Vector2(posX, posY);
    }

}
