// Stand-in of the Lean GUI asset's tooltip data: the text the tooltip shows over its UI element.
using UnityEngine;

namespace Lean.Gui
{
    public class LeanTooltipData : MonoBehaviour
    {
        [SerializeField]
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
