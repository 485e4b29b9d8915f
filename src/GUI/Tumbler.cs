/*
 * A left/right switcher that cycles through localeStrings and shows the localized word for the
 * current option. Music and sound tumblers write the option to GameData at once, and music also
 * resets the volume and replays audio.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
	public class Tumbler : MonoBehaviour
	{
		public Text text;

		public string[] localeStrings;

		public Tumbler.TumblerTypes tumblerType;

		private int CurOption;

		/// <summary>
		/// The setter wraps: below 0 jumps to the last entry, past the last returns to 0. With two
		/// strings, 1 + 1 becomes 0. Either way, the label is updated.
		/// </summary>
		public int curOption
		{
			get
			{
				return this.CurOption;
			}
			set
			{
				this.CurOption = value;
				if (this.curOption < 0)
				{
					this.curOption = this.localeStrings.Length - 1;
				}
				if (this.curOption > this.localeStrings.Length - 1)
				{
					this.curOption = 0;
				}
				this.text.text = LocalizationManager.instance.GetWord(this.localeStrings[this.curOption]);
			}
		}

		public void OnLeftClick()
		{
			SoundManager.Instance.PlayClick();
			this.curOption--;
			if (this.tumblerType == Tumbler.TumblerTypes.musicTumbler)
			{
				// Option 1 means off, so any other option turns music on.
				GameData.Instance.Music = this.curOption != 1;
				MusicManager.Instance.SetVolume();
				MusicManager.Instance.PlayAudio();
			}
			if (this.tumblerType == Tumbler.TumblerTypes.soundTumbler)
			{
				GameData.Instance.Sound = this.curOption != 1;
			}
		}

		public void OnRightClick()
		{
			SoundManager.Instance.PlayClick();
			this.curOption++;
			if (this.tumblerType == Tumbler.TumblerTypes.musicTumbler)
			{
				GameData.Instance.Music = this.curOption != 1;
				MusicManager.Instance.SetVolume();
				MusicManager.Instance.PlayAudio();
			}
			if (this.tumblerType == Tumbler.TumblerTypes.soundTumbler)
			{
				GameData.Instance.Sound = this.curOption != 1;
			}
		}

		public void Start()
		{
			// Shows the label for the current option without going through the wrapping setter.
			this.text.text = LocalizationManager.instance.GetWord(this.localeStrings[this.curOption]);
		}

		/// <summary>
		/// Clicks on a joystick tumbler only change the option. SettingsPanel stores it when it
		/// closes.
		/// </summary>
		public enum TumblerTypes
		{
			musicTumbler,
			soundTumbler,
			joystickTumbler
		}
	}
}
