/*
 * Runs a minigame timer that restarts whenever its object is enabled and counts down only while
 * the game is neither won nor lost. It drives an optional fill image and text display. At zero it
 * ends the scam through ScamTriggers. When the object is later disabled, the player is charged the
 * full loss amount if time ran out, or a share matching the fraction of time used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class Countdown : MonoBehaviour
{
    public float timerRange;
    public TMP_Text timerText;
    public Image timerImage;
    private bool TimerRanOut;
    private float currentTime;

    public void Awake()
    {
        TimerRanOut = false;
        currentTime = timerRange;
        if (timerImage != null)
        {
            timerImage.fillAmount = 1f;
        }
    }

    public void OnEnable()
    {
        TimerRanOut = false;
        currentTime = timerRange;
        if (timerImage != null)
        {
            timerImage.fillAmount = 1f;
        }
    }

    void Update()
    {
        if (UISceneManager.Instance.hasWon) return;
        if (UISceneManager.Instance.hasLost) return;

        currentTime -= Time.deltaTime;
        if (currentTime < 0)
        {
            currentTime = 0;
        }

        // currentTime is clamped to exactly 0 above, so this fires and then calls TimeRanOut on
        // every later frame until the object is disabled; StopScam only acts the first time
        // because it checks isBeingScammed.
        if (currentTime == 0)
        {
            Debug.Log("Timer Done");
            TimeRanOut();
        }

        if (timerImage != null)
        {
            timerImage.fillAmount = currentTime / timerRange;
        }

        if (timerText != null)
        {
            timerText.text = currentTime.ToString("F1");
        }
    }

    public void TimeRanOut()
    {
        TimerRanOut = true;
        ScamTriggers.Instance.StopScam();
    }

    public void OnDisable()
    {
        if (TimerRanOut)
        {
            MoneyManager.Instance.LoseMoney();
        }
        else
        {
            // This is the fraction of time spent: timerRange 10 with 4 seconds left gives 0.6,
            // which charges 60% of setLoseMoney.
            float percentUsed = 1f - (currentTime / timerRange);
            MoneyManager.Instance.LoseMoneyByPercent(percentUsed);
        }
    }
}
