/*
 * Reads commands from standard input, one a line, and plays them against the scene that
 * SetupScene.Load builds, until input ends or Host.quit is set. Run dispatches on the first word:
 * wait runs fixed frames, click and hover find an active object by name and send it a mouse event
 * followed by one frame, mouse sets the pointer, and show prints the active hierarchy. The hovered
 * field carries the last hovered object over to the next hover.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the scene "Setup": reads one command a line and runs frames, clicks,
/// hovers and mouse moves, or prints what a player would see.
/// </summary>
public class ScenePlayer
{
    public const float Step = 0.02f;
    private GameObject hovered;

    public static void Main()
    {
        SetupScene.Load();
        ScenePlayer player = new ScenePlayer();
        string line;
        // Host.quit is tested before each read, so a command that quits ends the loop without
        // waiting for more input.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            player.Run(line);
        }
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // The arguments are rejoined with single spaces, so a name with spaces such as Main Camera
        // reaches Find whole.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Frames are counted by Math.Round(seconds / Step), which rounds halves to even:
                // wait 1 runs 50 frames, wait 0.01 gives exactly 0.5 and runs none, and a quit
                // during the wait skips the remaining frames.
                for (int frame = 0; frame < Math.Round(seconds / Step) && !Host.quit; frame++)
                {
                    Host.Frame(Step);
                }
                break;
            // With three or more words and a trailing integer, that integer is the index among
            // objects of the name, so click Word 2 picks the third active Word.
            case "click" when words.Length > 2 && int.TryParse(words[^1], out int index):
                Click(string.Join(" ", words.Skip(1).SkipLast(1)), index);
                break;
            case "click":
                Click(rest, 0);
                break;
            case "hover":
                Hover(rest);
                break;
            case "mouse" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                Input.mousePosition = new Vector3(x, y, 0f);
                break;
            case "show":
                Console.Write(Show());
                break;
            // Also reached by a wait or mouse line whose numbers fail to parse, since those verbs
            // have no other case.
            default:
                Console.WriteLine("Unknown command: " + line.Trim() + " (wait SECONDS, click NAME [N], hover NAME, mouse X Y, show)");
                break;
        }
    }

    /// <summary>
    /// The Nth active object of that name, in hierarchy order, or null.
    /// </summary>
    public static GameObject Find(string name, int index = 0)
        => Host.ActiveObjects().Where(go => go.name == name).ElementAtOrDefault(index);

    /// <summary>
    /// A Button gets a pointer click, and any other object gets OnMouseDown on its scripts; then
    /// one frame runs with Host.Frame's mouseDown flag set.
    /// </summary>
    private void Click(string name, int index)
    {
        GameObject target = Find(name, index);
        if (target == null)
        {
            Console.WriteLine("No active object named " + name + " [" + index + "]");
            return;
        }
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            button.OnPointerClick(new PointerEventData());
        }
        else
        {
            target.SendMessage("OnMouseDown");
        }
        Host.Frame(Step, true);
    }

    private void Hover(string name)
    {
        // The previous target gets OnMouseExit even when it is the same object, so hovering one
        // name twice sends exit then enter; a previous target destroyed since then compares equal
        // to null and gets no exit.
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine("No active object named " + name);
            return;
        }
        if (hovered != null)
        {
            hovered.SendMessage("OnMouseExit");
        }
        hovered = target;
        target.SendMessage("OnMouseEnter");
        Host.Frame(Step);
    }

    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in Host.ActiveObjects())
        {
            int depth = 0;
            for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
            {
                depth++;
            }
            // Descriptions that are null or blank are dropped, so an object at the origin with
            // scale 1 and nothing else describable prints only its name.
            string[] parts = go.GetComponents<Component>().Select(Describe).Select(part => part?.Trim()).Where(part => !string.IsNullOrEmpty(part)).ToArray();
            text.Append(new string(' ', depth * 2)).Append(go.name);
            text.AppendLine(parts.Length == 0 ? "" : ": " + string.Join("; ", parts));
        }
        return text.ToString();
    }

    /// <summary>
    /// Cases are tried in order, so RectTransform must stay above Transform, its base class;
    /// components with no case, such as Camera or BoxCollider2D, give null and are left out.
    /// </summary>
    private static string Describe(Component component)
    {
        switch (component)
        {
            case TMP_Text label:
                return "\"" + label.text + "\"" + Tint(label.color);
            case Image image:
                return "image " + (image.sprite == null ? "none" : image.sprite.name)
                    + (image.fillAmount < 1f ? $" fill {image.fillAmount:0.00}" : "") + Tint(image.color);
            case RawImage raw:
                return "scroll " + raw.uvRect.position;
            case Button button:
                return button.interactable ? "button" : "button (not interactable)";
            case Slider slider:
                return $"slider {slider.value:0.0} of {slider.maxValue:0}";
            case Animator animator:
                return "animator " + string.Join(" ", animator.bools.Select(flag => flag.Key + "=" + flag.Value));
            case AudioSource audio:
                return "audio " + audio.clip?.name + (audio.isPlaying ? " playing" : " stopped")
                    + (audio.oneShotsPlayed > 0 ? $", {audio.oneShotsPlayed} one-shots" : "");
            case SpriteRenderer sprite:
                return "sorting order " + sprite.sortingOrder;
            case RectTransform rect:
                return (rect.anchoredPosition.x != 0f || rect.anchoredPosition.y != 0f ? "at " + rect.anchoredPosition : null)
                    + (rect.sizeDelta.x != 0f ? " size " + rect.sizeDelta : null) + Scale(rect);
            case Transform transform:
                return (transform.position.x != 0f || transform.position.y != 0f ? "at " + transform.position : null) + Scale(transform);
            case MonoBehaviour script:
                return script.GetType().Name;
            default:
                return null;
        }
    }

    private static string Scale(Transform transform)
        => transform.localScale.x != 1f ? $" scale {transform.localScale.x:0.00}" : null;

    private static string Tint(Color color)
        => color.r == 1f && color.g == 1f && color.b == 1f && color.a == 1f ? "" : " " + color;
}
