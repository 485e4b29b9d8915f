/*
 * Copies the three tumbler options into GameData and saves when the panel closes. After a scene
 * loads, it sets the tumblers back from GameData. Option 1 means off for music and sound but
 * left-side joystick for the joystick tumbler.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
	public class SettingsPanel : MonoBehaviour
	{
		public Tumbler musicTumbler;

		public Tumbler soundTumbler;

		public Tumbler joystickTumbler;

		public Button backButton;

		public void OnBackClick()
		{
			GameData.Instance.Music = this.musicTumbler.curOption != 1;
			GameData.Instance.Sound = this.soundTumbler.curOption != 1;
			GameData.Instance.joyOnLeft = this.joystickTumbler.curOption == 1;
			GameData.Instance.SaveGame();
			SoundManager.Instance.PlayClick();
			base.GetComponentInParent<UIPanel>().Close();
		}

		private void OnLevelWasLoaded()
		{
			// Inverse of the mapping in OnBackClick, so a save followed by a scene load restores
			// the same options.
			this.musicTumbler.curOption = (!GameData.Instance.Music ? 1 : 0);
			this.soundTumbler.curOption = (!GameData.Instance.Sound ? 1 : 0);
			this.joystickTumbler.curOption = (!GameData.Instance.joyOnLeft ? 0 : 1);
		}
	}
}
