/*
 * Fills a text field with random characters from a configurable set, rewriting it immediately on
 * enable and then every interval seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

public class GibberishText : MonoBehaviour
{
    [Header("Target")]
    public TMP_Text targetText;
    [Header("Settings")]
    public string characters = "/-*&61\\=+!@#$%^()_[]{}<>?|~0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public int length = 12;
    public float interval = 0.05f;
    private StringBuilder sb = new StringBuilder();
    private float timer;

    private void OnEnable()
    {
        timer = 0f;
        Scramble();
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= interval)
        {
            // Resetting to zero rather than subtracting interval means there is at most one
            // scramble per frame, however long the frame was.
            timer = 0f;
            Scramble();
        }
    }

    void Scramble()
    {
        if (targetText == null || string.IsNullOrEmpty(characters)) return;
        sb.Clear();
        for (int i = 0; i < length; i++)
        {
            sb.Append(characters[Random.Range(0, characters.Length)]);
        }
        targetText.text = sb.ToString();
    }
}
