/*
 * Singleton that coordinates two mutually exclusive minigames, the word scam (isBeingScammed) and
 * slots (isSlots). Triggering sets the flag at once but activates the minigame object only after a
 * delay through Invoke. Stopping clears the flag, hides the object and restarts the GambleButton
 * cooldown. The animator's Scammed bool mirrors isBeingScammed every frame.
 */
using UnityEngine;

public class ScamTriggers : MonoBehaviour
{
    public static ScamTriggers Instance;
    public bool isBeingScammed;
    public Animator animator;
    public GameObject wordMinigame;
    public GameObject slotsMinigame;
    public bool isSlots;

    private void Awake()
    {
        Instance = this;
    }

    public void TriggerScam()
    {
        if (!isSlots && !isBeingScammed)
        {
            isBeingScammed = true;
            // Invoke finds the method by its string name, so renaming MiniGameOn or SlotsOn breaks
            // these delayed calls without a compile error.
            Invoke("MiniGameOn", 2.2f);
        }
    }

    public void TriggerSlots()
    {
        if (!isBeingScammed && !isSlots)
        {
            isSlots = true;

            Invoke("SlotsOn", .5f);
        }
    }

    public void StopScam()
    {
        if (isBeingScammed)
        {
            isBeingScammed = false;
            wordMinigame.SetActive(false);
            GambleButton.Instance.triggerCooldown();
        }
    }

    public void StopSlots()
    {
        if (isSlots)
        {
            isSlots = false;
            slotsMinigame.SetActive(false);
            GambleButton.Instance.triggerCooldown();
        }
    }
    void Update()
    {
        animator.SetBool("Scammed", isBeingScammed);
    }

    public void MiniGameOn()
    {
        wordMinigame.SetActive(true);
    }

    public void SlotsOn()
    {
        slotsMinigame.SetActive(true);
    }
}
