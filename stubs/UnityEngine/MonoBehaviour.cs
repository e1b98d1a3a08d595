// Stand-in for the engine (Unity): the part of MonoBehaviour that the game uses.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public object StartCoroutine(IEnumerator routine)
		{
			throw new System.NotImplementedException();
		}
	}
}
