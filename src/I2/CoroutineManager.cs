/*
 * Lets code without its own MonoBehaviour start Unity coroutines on one shared hidden host, and
 * defines a property attribute holding a display name, an optional tooltip and a horizontal
 * spacing.
 */
using System.Collections;
using UnityEngine;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static Coroutine Start(IEnumerator coroutine)
		{
			// Unity's null check is also true for a destroyed component, so a new host is built
			// after the old one has been destroyed.
			if (mInstance == null)
			{
				GameObject host = new GameObject("_Coroutiner");
				host.hideFlags |= HideFlags.HideAndDontSave;
				mInstance = host.AddComponent<CoroutineManager>();
				if (Application.isPlaying)
				{
					Object.DontDestroyOnLoad(host);
				}
			}
			return mInstance.StartCoroutine(coroutine);
		}
	}

	public class RenameAttribute : PropertyAttribute
	{
		public readonly string Name;

		public readonly string Tooltip;

		public readonly int HorizSpace;

		public RenameAttribute(int hspace, string name, string tooltip = null)
		{
			Name = name;
			Tooltip = tooltip;
			HorizSpace = hspace;
		}

		public RenameAttribute(string name, string tooltip = null)
			: this(0, name, tooltip)
		{
		}
	}
}
