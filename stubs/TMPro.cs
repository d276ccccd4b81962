// Stand-in of the Unity engine (not the engine itself): TextMesh Pro, the engine's text package, with
// the text components that the scripts use, keeping their text and colour only. See README.md.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
