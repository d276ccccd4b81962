/*
 * Shows a text label whose content and colour are set through Setup, and destroys its object after
 * lifetime seconds of updates.
 */
using UnityEngine;
using TMPro;

public class FloatingText : MonoBehaviour
{
    public float lifetime = 1.5f;
    private TextMeshPro tmp;
    private Color colour;
    private float timer;

    void Awake()
    {
        tmp = GetComponent<TextMeshPro>();
    }

    /// <summary>
    /// Relies on Awake having cached a TextMeshPro from the same object.
    /// </summary>
    public void Setup(string text, Color colour)
    {
        tmp.text = text;
        tmp.color = colour;
    }

    public void Update()
    {
        timer += Time.deltaTime;
        if (timer >= lifetime)
        {
            Destroy(gameObject);
        }
    }
}
