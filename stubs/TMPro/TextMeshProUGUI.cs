// Stand-in for TextMesh Pro's UI text (TMPro.TextMeshProUGUI): a plain replacement that lets the game's code run.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }
}
