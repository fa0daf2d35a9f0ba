/*
 * Lazily creates one hidden GameObject carrying a CoroutineManager component and caches it; unlike
 * the I2 version, it never calls DontDestroyOnLoad.
 */
using UnityEngine;

namespace I2.Loc
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static CoroutineManager pInstance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject host = new GameObject("GoogleTranslation");
					host.hideFlags |= HideFlags.HideAndDontSave;
					mInstance = host.AddComponent<CoroutineManager>();
				}
				return mInstance;
			}
		}
	}
}
