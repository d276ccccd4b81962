/*
 * A word quiz in which the player must pick the word of the target length. SetupRound picks a
 * length from 3 to 6, shows the matching indicator boxes, and puts a word of that length on one
 * random button. Every other button gets a word of a different length. Pressing the correct button
 * ends the scam through ScamTriggers, while a wrong press also deducts MoneyManager's fixed loss
 * first. Words are kept distinct across buttons where the lists allow it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class WordMinigame : MonoBehaviour
{
    [Header("Word Lists")]
    public List<string> threeLetterWords = new List<string> { "ape", "toe", "son", "poo", "pee", "ass" };
    public List<string> fourLetterWords = new List<string> { "Deez", "fish", "chud", "chad", "cuck", "larp", "trap" };
    public List<string> fiveLetterWords = new List<string> { "apple", "green", "house", "river", "cloud" };
    public List<string> sixLetterWords = new List<string> { "planet", "garden", "yellow", "bridge", "Quagga" };

    public GameObject box3, box4, box5, box6;

    public List<Button> buttons = new List<Button>();
    public TMP_Text sequenceText;

    private int targetLength;
    private int correctIndex;

    void Awake()
    {
        SetupRound();
    }

    void OnEnable()
    {
        SetupRound();
    }



    public void SetupRound()
    {
        // The integer overload of Random.Range excludes its maximum, so the target is 3, 4, 5 or
        // 6.
        targetLength = Random.Range(3, 7);
        correctIndex = Random.Range(0, buttons.Count);

        if (sequenceText != null)
        {
            sequenceText.text = "Sequence Length :";
        }

        // The boxes are cumulative: a length of 5 shows box3, box4 and box5 and hides box6.
        if (targetLength == 3)
        {
            box3.SetActive(true);
            box4.SetActive(false);
            box5.SetActive(false);
            box6.SetActive(false);
        }
        else if (targetLength == 4)
        {
            box3.SetActive(true);
            box4.SetActive(true);
            box5.SetActive(false);
            box6.SetActive(false);
        }
        else if (targetLength == 5)
        {
            box3.SetActive(true);
            box4.SetActive(true);
            box5.SetActive(true);
            box6.SetActive(false);
        }
        else if (targetLength == 6)
        {
            box3.SetActive(true);
            box4.SetActive(true);
            box5.SetActive(true);
            box6.SetActive(true);
        }

        // Holds the three lengths other than the target, so a target of 4 gives {3, 5, 6}; wrong
        // buttons draw only from these, so only the correct button matches.
        List<int> wrongLengths = new List<int>();
        for (int len = 3; len <= 6; len++)
        {
            if (len != targetLength)
            {
                wrongLengths.Add(len);
            }
        }


        HashSet<string> usedWords = new HashSet<string>();

        for (int i = 0; i < buttons.Count; i++)
        {

            string word;
            if (i == correctIndex)
            {
                word = GetUniqueWord(targetLength, usedWords);

            }
            else
            {
                int len = wrongLengths[Random.Range(0, wrongLengths.Count)];

                word = GetUniqueWord(len, usedWords);

            }

            // Every chosen word is recorded, including a repeat returned by the fallback, so later
            // buttons avoid it.
            usedWords.Add(word);
            SetupButton(buttons[i], word, i);
        }
    }

    void SetupButton(Button button, string word, int index)
    {
        TMP_Text label = button.GetComponentInChildren<TMP_Text>();

        if (label != null)
        {
            label.text = word;
        }
        else
        {
            Text legacyLabel = button.GetComponentInChildren<Text>();
            if (legacyLabel != null)
            {
                legacyLabel.text = word;
            }
        }

        // SetupRound runs on Awake and again on each OnEnable, so clearing old listeners first
        // keeps one press from firing several handlers.
        button.onClick.RemoveAllListeners();
        // The index parameter is captured separately for each call, so each button reports its own
        // position.
        button.onClick.AddListener(() => OnButtonPressed(index));
    }

    void OnButtonPressed(int index)
    {
        if (index == correctIndex)
        {
            Win();
        }
        else
        {
            Lose();
        }
    }

    List<string> GetList(int length)
    {
        switch (length)
        {
            case 3:
                return threeLetterWords;
            case 4:
                return fourLetterWords;
            case 5:
                return fiveLetterWords;
            // Any length outside 3 to 5 falls through to the six-letter list.
            default:
                return sixLetterWords;
        }
    }


    string GetUniqueWord(int length, HashSet<string> used)
    {
        List<string> list = GetList(length);

        if (list.Count == 0)
        {
            Debug.LogWarning("Word list for length " + length + " is empty!");
            // The placeholder label lets the round continue even when a list is empty.
            return "???";
        }

        // Makes up to 20 random tries for an unused word; if all of them collide, the line below
        // may return a word already shown on another button.
        for (int attempt = 0; attempt < 20; attempt++)
        {
            string word = list[Random.Range(0, list.Count)];
            if (!used.Contains(word))
            {
                return word;
            }
        }

        return list[Random.Range(0, list.Count)];
    }

    public void Win()
    {
        Debug.Log("Deez");
        ScamTriggers.Instance.StopScam();
    }

    public void Lose()
    {
        Debug.Log("Nuts");
        MoneyManager.Instance.LoseMoney();
        ScamTriggers.Instance.StopScam();
    }
}
