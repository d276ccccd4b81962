/*
 * Jitters a UI element around the anchored position it had at Awake, offsetting it by a random
 * point within intensity units each frame while constantShake is on. It snaps the element back to
 * that position when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShakeUi : MonoBehaviour
{
    public bool constantShake = true;
    public float intensity = 5f;
    private RectTransform rt;
    private Vector2 startPos;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        startPos = rt.anchoredPosition;
    }

    void Update()
    {
        if (constantShake)
        {
            rt.anchoredPosition = startPos + Random.insideUnitCircle * intensity;
        }
    }

    void OnDisable()
    {
        if (rt != null)
        {
            rt.anchoredPosition = startPos;
        }
    }
}
