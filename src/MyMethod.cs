using UnityEngine;

namespace MyLibrary
{
	public static class MyMethod
	{
		//----------------------------------------//
		// Instantiates the prefab at that Resources path under the parent, at that local scale and
		// position.
		public static GameObject _ObjectInstanceStartRetrun(
			string m_Path,
			Transform m_Parent,
			Vector3 m_Scale,
			Vector3 m_Position
		)
		{
			GameObject go = Object.Instantiate(Resources.Load<GameObject>(m_Path));
			go.transform.parent = m_Parent;
			go.transform.localScale = m_Scale;
			go.transform.localPosition = m_Position;
			return go;
		}
	}
}
