// Stand-in for Unity's UI text (UnityEngine.UI.Text): it holds the string a player would see.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}
}
