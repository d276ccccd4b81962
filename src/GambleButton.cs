/*
 * A clickable button that starts the slots minigame when no scam is running and it is not on
 * cooldown, then starts a cooldown timer. The cooldown ticks more slowly the more ads AdPopUp has
 * on screen. The cooldown and hover states are pushed to the animator every frame. The static
 * Instance lets ScamTriggers restart the cooldown when either minigame ends.
 */
using TMPro;
using UnityEngine;

public class GambleButton : MonoBehaviour
{
    public static GambleButton Instance;
    public float timerRange;
    private float currentTime;
    public bool isOnCooldown;
    public AdPopUp adpopUP;
    public TMP_Text timerText;
    public Animator animatior;
    private bool isHovering;
    public float slowPerAd = 0.1f;

    private void Awake()
    {
        Instance = this;
    }

    void OnMouseEnter()
    {
        isHovering = true;
    }


    void OnMouseExit()
    {
        isHovering = false;
    }

    void OnMouseDown()
    {
        if (UISceneManager.Instance.hasWon) return;
        if (UISceneManager.Instance.hasLost) return;

        if (!ScamTriggers.Instance.isBeingScammed && !isOnCooldown)
        {
            ScamTriggers.Instance.TriggerSlots();
            triggerCooldown();
        }
    }

    public void triggerCooldown()
    {
        Debug.Log("deedjjka");
        currentTime = timerRange;
        isOnCooldown = true;
    }

    void Update()
    {
        animatior.SetBool("cooldown", isOnCooldown);
        animatior.SetBool("hovering", isHovering);
        if (isOnCooldown == true)
        {
            int activeAds = adpopUP.ActiveAdCount;
            // Each active ad slows the cooldown: with slowPerAd 0.1 and 5 ads the multiplier is
            // 1/1.5, about 0.67, so a 10-second cooldown lasts about 15 seconds.
            float speedMultiplier = 1f / (1f + activeAds * slowPerAd);
            currentTime -= Time.deltaTime * speedMultiplier;
            if (currentTime < 0)
            {
                currentTime = 0;
            }

            if (timerText != null)
            {
                timerText.text = currentTime.ToString("F1");
            }

            if (currentTime == 0)
            {
                Debug.Log("Timer Done");
                isOnCooldown = false;
            }
        }
    }
}
