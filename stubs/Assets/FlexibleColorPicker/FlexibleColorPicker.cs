// Stand-in of the Flexible Color Picker asset's picker panel: the colour it shows and picks.
// The panel itself is not drawn.
using UnityEngine;

public class FlexibleColorPicker : MonoBehaviour
{
    public Color color;
}
