/*
 * Scrolls a RawImage's texture by shifting its UV rect offset by (x, y) units per second while
 * keeping the rect's size.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopingBg : MonoBehaviour
{
    public RawImage image;
    public float x;
    public float y;
    private void Update()
    {
        image.uvRect = new Rect(image.uvRect.position + new Vector2(x, y) * Time.deltaTime, image.uvRect.size);
    }
}
