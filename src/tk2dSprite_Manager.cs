using UnityEngine;

public class tk2dSprite_Manager : MonoBehaviour
{
	public class ClassSpGroup
	{
		public tk2dSprite Sprite = null;

		// The sorting order of the sprite: a higher one is drawn in front.
		public int sortingOrder
		{
			set { Sprite.SortingOrder = value; }
		}

		// One value for red, green and blue, so the portrait is dimmed without being tinted.
		public byte Color32Brightness
		{
			set { Sprite.color = new byte[] { value, value, value }; }
		}
	}

	public ClassSpGroup tk2d_SpGroup = new ClassSpGroup();

	//----------------------------------------//
	void Awake()
	{
		tk2d_SpGroup.Sprite = GetComponent<tk2dSprite>();
	}

	//----------------------------------------//
	public void Change_Sprite(string m_Key)
	{
		tk2d_SpGroup.Sprite.SetSprite(m_Key);
	}
}
