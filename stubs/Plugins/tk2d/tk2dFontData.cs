// Stand-in for 2D Toolkit's tk2dFontData: a bitmap font, used here only as a reference.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}
