/*
 * Singleton that holds the player's running balance, starting from money. While the game is
 * unresolved it drains a fixed amount at a fixed interval. Other components call its methods to
 * add or deduct money. Every change spawns a floating popup with a sign near spawnPoint, and the
 * on-screen total is refreshed each frame. TriggerEnd reads the balance to declare a win or a
 * loss.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MoneyManager : MonoBehaviour
{
    public static MoneyManager Instance;

    [Header("Money")]
    public float money = 10000000;
    public float drainAmount = 1000;
    /// <summary>
    /// Used as the number of seconds between drains, so the defaults remove 1000 every 2 seconds.
    /// </summary>
    public float drainPerSec = 2;
    public float setLoseMoney = 3000f;
    /// <summary>
    /// The live balance; money is only copied in at Start, so changing money afterwards has no
    /// effect.
    /// </summary>
    private float currentMoney;
    private float timer;


    public GameObject popupPrefab;
    public Transform spawnPoint;
    public TMP_Text moneyText;

    /// <summary>
    /// Half-extents of the random box around the spawn point, so each popup lands within ±0.5, ±0.2
    /// and ±0.5 of it.
    /// </summary>
    private Vector3 randomOffset = new Vector3(0.5f, 0.2f, 0.5f);
    public Color gainColor = Color.green;
    public Color lossColor = Color.red;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        currentMoney = money;
    }

    void Update()
    {
        if (UISceneManager.Instance.hasWon) return;
        if (UISceneManager.Instance.hasLost) return;

        MoneyDraining();
        UpdateDisplay();
    }

    void SpawnPopup(float amount)
    {
        if (popupPrefab == null)
        {
            return;
        }

        Transform point = spawnPoint != null ? spawnPoint : transform;
        Vector3 offset = new Vector3(
            Random.Range(-randomOffset.x, randomOffset.x),
            Random.Range(-randomOffset.y, randomOffset.y),
            Random.Range(-randomOffset.z, randomOffset.z));

        GameObject popup = Instantiate(popupPrefab, point.position + offset, Quaternion.identity);
        FloatingText ft = popup.GetComponent<FloatingText>();
        if (ft == null)
        {
            ft = popup.AddComponent<FloatingText>();
        }

        string sign = amount >= 0 ? "+" : "-";
        // N0 rounds to whole units and adds group separators for the current culture, so -2500.4
        // becomes "-$2,500" in an English culture.
        string text = sign + "$" + Mathf.Abs(amount).ToString("N0");
        ft.Setup(text, amount >= 0 ? gainColor : lossColor);
    }

    public void LoseMoneyByPercent(float percent)
    {
        // With setLoseMoney 3000 and percent 0.6, this removes 1800.
        currentMoney -= setLoseMoney * percent;

        float lost = setLoseMoney * percent;
        SpawnPopup(-lost);
        Debug.Log(percent);
    }

    public void MoneyDraining()
    {
        timer += Time.deltaTime;
        // The loop catches up after long frames: a 5-second gap with drainPerSec 2 drains twice
        // and carries 1 second forward.
        while (timer >= drainPerSec)
        {
            timer -= drainPerSec;
            currentMoney -= drainAmount;
            SpawnPopup(-drainAmount);
        }
    }

    public void AddMoney(float amount)
    {
        currentMoney += amount;
        SpawnPopup(amount);
    }
    public void LoseMoney()
    {
        currentMoney -= setLoseMoney;
        SpawnPopup(-setLoseMoney);
    }

    void UpdateDisplay()
    {
        if (moneyText == null)
        {
            return;
        }

        string signPrefix = currentMoney < 0 ? "-" : "";
        moneyText.text = signPrefix + "$" + Mathf.Abs(currentMoney).ToString("N0");
    }

    public void TriggerEnd()
    {
        // A balance of exactly zero counts as a win.
        if (currentMoney >= 0)
        {
            UISceneManager.Instance.Win();
        }
        else
        {
            UISceneManager.Instance.Lose();
        }
    }
}
