using UnityEngine;

// The message box as a scene holds it: when Unity starts it, it shows the scene of its command tag.
public class MessageBox_Start : MessageBox_Manager
{
	[SerializeField] public string SearchCommandTag = string.Empty;
	[SerializeField] public bool PlayTextAnimation = true;
	[SerializeField] public int StartTextArrayIndex = -1;

	//----------------------------------------//
	void Start()
	{
		TextView(SearchCommandTag, PlayTextAnimation, StartTextArrayIndex);
	}
}
