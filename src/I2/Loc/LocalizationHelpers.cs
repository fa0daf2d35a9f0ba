/*
 * MonoBehaviour helpers around LocalizationManager: one fills a {PLAYER_COLOR} placeholder in the
 * current translation, one turns mouse-up into an OnClick message, one cycles languages every
 * three seconds, and others switch language only when HasLanguage accepts the name.
 */
using I2.Loc;
using UnityEngine;

namespace I2.Loc
{
	public class CallbackNotification : MonoBehaviour
	{
		public void OnModifyLocalization()
		{
			if (!string.IsNullOrEmpty(Localize.MainTranslation))
			{
				// Every occurrence of the placeholder is replaced with the translation of the
				// Color/Red term.
				string termTranslation = LocalizationManager.GetTermTranslation("Color/Red");
				Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", termTranslation);
			}
		}
	}

	public class SimpleButton : MonoBehaviour
	{
		public void OnMouseUp()
		{
			base.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	public class ToggleLanguage : MonoBehaviour
	{
		private void Start()
		{
			Invoke("test", 3f);
		}

		private void test()
		{
			System.Collections.Generic.List<string> allLanguages = LocalizationManager.GetAllLanguages();
			// With three languages and the current one at index 2, (2+1)%3 gives 0; a current
			// language missing from the list (-1) also restarts at 0.
			int index = allLanguages.IndexOf(LocalizationManager.CurrentLanguage);
			if (index < 0)
			{
				index = 0;
			}
			else
			{
				index = (index + 1) % allLanguages.Count;
			}
			LocalizationManager.CurrentLanguage = allLanguages[index];
			// Rescheduling itself makes the cycle repeat every three seconds.
			Invoke("test", 3f);
		}
	}

	public class tk2dChangeLanguage : MonoBehaviour
	{
		public void SetLanguage_English()
		{
			SetLanguage("English");
		}

		public void SetLanguage_French()
		{
			SetLanguage("French");
		}

		public void SetLanguage_Spanish()
		{
			SetLanguage("Spanish");
		}

		public void SetLanguage(string LangName)
		{
			if (LocalizationManager.HasLanguage(LangName, true, true))
			{
				LocalizationManager.CurrentLanguage = LangName;
			}
		}
	}

	public class dfSetLanguage : MonoBehaviour
	{
		public string Language;

		/// <summary>
		/// Private, but still reachable through SendMessage, for example from SimpleButton on the
		/// same object.
		/// </summary>
		private void OnClick()
		{
			if (LocalizationManager.HasLanguage(Language, true, true))
			{
				LocalizationManager.CurrentLanguage = Language;
			}
		}
	}

	public class LanguagePopup : MonoBehaviour
	{
		public LanguageSource Source;
	}
}
