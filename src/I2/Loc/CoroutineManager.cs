using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Unlike I2.CoroutineManager, this host is created on first read of pInstance and is never
	/// marked DontDestroyOnLoad.
	/// </summary>
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static CoroutineManager pInstance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject val = new GameObject("GoogleTranslation");
					val.hideFlags |= HideFlags.HideAndDontSave;
					mInstance = val.AddComponent<CoroutineManager>();
				}
				return mInstance;
			}
		}
	}
}
