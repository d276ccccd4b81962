/*
 * Shows one target in the queue: SetNodeSprite sets its sprite, tint and pulse flag, and Update
 * pulses its scale around the scale captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetNodeUI : MonoBehaviour
{
    [SerializeField] private Image targetImageDisplay;

    private bool isPulseTarget = false;
    private float pulseSpeed = 6f;
    private float pulseAmount = 0.15f;
    private Vector3 baseScale;

    private void Awake()
    {
        baseScale = transform.localScale;
    }
    /// <summary>
    /// A null sprite leaves sprite and color unchanged, but the pulse flag still applies; turning
    /// the pulse off snaps back to the base scale.
    /// </summary>
    public void SetNodeSprite(Sprite assignedSprite, Color targetColor, bool shouldPulse = false)
    {
        if (targetImageDisplay == null)
        {
            targetImageDisplay = GetComponent<Image>();
        }

        if (assignedSprite != null)
        {
            targetImageDisplay.sprite = assignedSprite;
            targetImageDisplay.color = targetColor;
        }

        isPulseTarget = shouldPulse;
        if (!isPulseTarget)
        {
            transform.localScale = baseScale;
        }
    }

    private void Update()
    {
        if (isPulseTarget)
        {
            // Scale swings between 0.85 and 1.15 of the base, one cycle about every 1.05 seconds
            // (2π / 6).
            float oscillation = Mathf.Sin(Time.time * pulseSpeed);
            float scaleOffset = 1f + (oscillation * pulseAmount);

            transform.localScale = baseScale * scaleOffset;
        }
    }
}
