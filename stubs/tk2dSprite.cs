// Stand-in for 2D Toolkit's sprite (tk2dSprite): it keeps the sprite, sorting order and colour
// (red, green, blue) it would be drawn with; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public int SortingOrder = 0;
	public byte[] color = new byte[] { 255, 255, 255 };

	public void SetSprite(string m_SpriteName)
	{
		spriteName = m_SpriteName;
	}
}
