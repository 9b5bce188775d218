// Stand-in for TextMesh Pro: text components that hold their text, colour and visible-character count.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : Graphic
    {
        [System.NonSerialized] TMP_TextInfo info = new TMP_TextInfo();
        public string m_text = "";
        public int maxVisibleCharacters = 99999;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_TextInfo textInfo => info;
        public void SetText(string value) { text = value; }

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
