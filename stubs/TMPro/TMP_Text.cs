// Stand-in for TMPro.TMP_Text and TextMeshProUGUI (TextMesh Pro): they hold their text, font size and colour and draw nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;

        public virtual string text
        {
            get => m_text;
            set => m_text = value;
        }

        public float fontSize
        {
            get => m_fontSize;
            set => m_fontSize = value;
        }

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
