// Stand-in for the TextOutline script (an outline around a TextMesh): it keeps the outline colour it is given.
using UnityEngine;

public class TextOutline : MonoBehaviour
{
	public Color outlineColor;
}
