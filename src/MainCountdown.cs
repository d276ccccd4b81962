/*
 * The overall match timer, which counts down from timerRange whether or not the game has been won
 * or lost and updates an optional fill image and text. When it reaches zero it asks MoneyManager
 * to decide the outcome. TimerRanOut then latches, so TriggerEnd is called once and all later
 * updates stop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class MainCountdown : MonoBehaviour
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

    void Update()
    {
        if (!TimerRanOut)
        {
            currentTime -= Time.deltaTime;
            if (currentTime < 0)
            {
                currentTime = 0;
            }

            if (currentTime == 0)
            {
                Debug.Log("Timer Done");
                TimeRanOut();
            }

            if (timerImage != null)
            {
                // The fill drains from 1 at the start to 0 at expiry; with 30 of 120 seconds left
                // the image is a quarter full.
                timerImage.fillAmount = currentTime / timerRange;
            }

            if (timerText != null)
            {
                timerText.text = currentTime.ToString("F1");
            }
        }
        else
        {
            return;
        }
    }

    public void TimeRanOut()
    {
        MoneyManager.Instance.TriggerEnd();
        TimerRanOut = true;
    }


}
