/*
 * Clicking a good ad just removes it, while clicking a bad ad first starts a scam through
 * ScamTriggers; bad ads also remove themselves about three seconds after they start updating.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AdSetup : MonoBehaviour
{
    public bool isGood;

    void OnMouseDown()
    {
        if (isGood)
        {
            Destroy(gameObject);
        }
        else
        {
            ScamTriggers.Instance.TriggerScam();
            Destroy(gameObject);
        }
    }


    public void Update()
    {
        if (!isGood)
        {
            Destroy(gameObject, 3f);
        }
    }
}
