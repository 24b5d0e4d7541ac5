// Stand-in for the Easy Sprites 2D package (EasySprite_HSV, EasySprite_Jelly): only the members the game uses.
using UnityEngine;

public class EasySprite_HSV : MonoBehaviour
{
	public float _HueShift = 0f;
	public float _Saturation = 1f;
	public float _ValueBrightness = 1f;
}

public class EasySprite_Jelly : MonoBehaviour
{
}
