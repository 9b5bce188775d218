// Stand-in for TextMesh Pro: text components that hold their text, colour and visible-character count.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public enum TextAlignmentOptions { Center = 514, Left = 257, Right = 260 }

    public class TMP_Text : Graphic
    {
        [System.NonSerialized] TMP_TextInfo info = new TMP_TextInfo();
        public string m_text = "";
        public float fontSize = 36f;
        public int maxVisibleCharacters = 99999;
        public TextAlignmentOptions alignment = TextAlignmentOptions.Center;
        public bool enableWordWrapping = true;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
        public TMP_TextInfo textInfo => info;
        public void SetText(string value) { text = value; }
        public void SetText(string format, float arg0) { text = format.Replace("{0}", arg0.ToString()); }

        // Counts the characters that show: rich-text tags such as <sprite=0> or <color=#fff> are not characters.
        public void ForceMeshUpdate()
        {
            int count = 0; bool inTag = false;
            foreach (char c in m_text)
            {
                if (c == '<') { inTag = true; continue; }
                if (c == '>' && inTag) { inTag = false; continue; }
                if (!inTag) count++;
            }
            info.characterCount = count;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
