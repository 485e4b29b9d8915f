/*
 * Switches the background style stored in GameData and moves the Selector image under the button
 * for that style, saving when the panel closes. backgroundStyle is used as an index into buttons,
 * so the buttons must stand in style order: Default, then 1, then 2. Each theme click first turns
 * the old button's text black and then changes the style. Choosing white also logs an analytics
 * event.
 */
using Game;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
	public class StylePanel : MonoBehaviour
	{
		public Button[] buttons;

		public Image Selector;

		private GoogleAnalyticsV4 GA;

		public void OnBackClick()
		{
			GameData.Instance.SaveGame();
			SoundManager.Instance.PlayClick();
			base.GetComponentInParent<UIPanel>().Close();
		}

		public void OnClassicThemeClick()
		{
			SoundManager.Instance.PlayClick();
			// This must run before the style changes, because the old value picks which button is
			// reset.
			this.buttons[GameData.Instance.backgroundStyle].GetComponentInChildren<Text>().color = Color.black;
			GameData.Instance.backgroundStyle = BackgroundStyle.Default;
			this.SetPointer();
		}

		public void OnColorThemeClick()
		{
			SoundManager.Instance.PlayClick();
			this.buttons[GameData.Instance.backgroundStyle].GetComponentInChildren<Text>().color = Color.black;
			GameData.Instance.backgroundStyle = 2;
			this.SetPointer();
		}

		public void OnWhiteThemeClick()
		{
			SoundManager.Instance.PlayClick();
			this.buttons[GameData.Instance.backgroundStyle].GetComponentInChildren<Text>().color = Color.black;
			GameData.Instance.backgroundStyle = 1;
			this.SetPointer();
			// Sent through the GoogleAnalyticsV4 object found in Start.
			this.GA.LogEvent("Style", "WhiteStyleSelected", "Игрок выбрал белый стиль", 0);
		}

		private void OnLevelWasLoaded()
		{
			this.SetPointer();
		}

		private void SetPointer()
		{
			// Only x follows the chosen button, and the pointer keeps its own y.
			this.Selector.rectTransform.anchoredPosition = new Vector2(this.buttons[GameData.Instance.backgroundStyle].GetComponent<RectTransform>().anchoredPosition.x, this.Selector.rectTransform.anchoredPosition.y);
		}

		private void Start()
		{
			// The analytics object is looked up once here and reused by later clicks.
			this.GA = UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV4>();
			this.SetPointer();
		}
	}
}
