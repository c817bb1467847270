// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): a holder of its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
