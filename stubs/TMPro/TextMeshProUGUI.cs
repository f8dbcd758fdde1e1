// Stand-in for TextMeshPro's TextMeshProUGUI.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
    }
}
