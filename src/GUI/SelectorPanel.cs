/*
 * Turns the choices on the hero and weapon selectors into GameData picks, then loads the scene for
 * the mode that the GameData flags select. OnShow sets the caption for the current mode and, in
 * multiplayer, restores the saved nick, hero and weapon. OnStartClick hands off to one of four
 * private start methods, and each copies selector items into GameData before loading a scene.
 * Multiplayer start runs after a random delay through Invoke, and OnBackClick cancels it by the
 * same method-name string.
 */
using Game;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GUI
{
	public class SelectorPanel : MonoBehaviour
	{
		public Text caption;

		public Selector P1HeroSelector;

		public Selector P1WeaponSelector;

		public Selector P2HeroSelector;

		public Selector P2WeaponSelector;

		public Text loadingText;

		public Text noConnectionText;

		public InputField inputText;

		public Button startButton;

		public void OnStartClick()
		{
			if (GameData.Instance.MultiplayerMode)
			{
				// A nick of two characters or fewer makes the click do nothing, so the start
				// button and loading text stay as they were.
				if (this.inputText.text.Length > 2)
				{
					// Random wait of 2 to 10 seconds; e.g. 6.3 loads the scene about 6.3 s after
					// the click unless OnBackClick cancels the Invoke first.
					float delay = UnityEngine.Random.Range(2f, 10f);
					this.loadingText.gameObject.SetActive(true);
					this.startButton.gameObject.SetActive(false);
					if (this.isNetworkConnected())
					{
						base.Invoke("StartMultiplayer", delay);
						return;
					}
					else
					{
						// The start button stays hidden on this path until OnShow runs again.
						this.loadingText.gameObject.SetActive(false);
						this.noConnectionText.gameObject.SetActive(true);
						return;
					}
				}
				else
				{
					return;
				}
			}
			else if (!GameData.Instance.EndlessMode || !GameData.Instance.TwoPlayersMode)
			{
				// Endless on with TwoPlayers off goes to solo endless, and Endless off with
				// TwoPlayers on goes to PvP. Both flags off returns without loading anything.
				if (!GameData.Instance.EndlessMode || GameData.Instance.TwoPlayersMode)
				{
					if (GameData.Instance.EndlessMode || !GameData.Instance.TwoPlayersMode)
					{
						return;
					}
					else
					{
						this.StartPVP();
						return;
					}
				}
				else
				{
					this.StartSoloEndless();
					return;
				}
			}
			else
			{
				// Reached only when EndlessMode and TwoPlayersMode are both true.
				this.StartTwoPlayersEndless();
				return;
			}
		}

		public void OnShow()
		{
			if (GameData.Instance.MultiplayerMode)
			{
				// The key is set here and applied by the RefreshString call after the branches.
				this.caption.transform.GetComponent<LocaleString>().Key = "Multiplayer";
				this.loadingText.gameObject.SetActive(false);
				this.noConnectionText.gameObject.SetActive(false);
				this.startButton.gameObject.SetActive(true);
				this.inputText.text = GameData.Instance.p1nick;
				// Each selector must get its item before ShowItem, or it would display its
				// previous pick.
				this.P1HeroSelector.curItem = GameData.Instance.p1Hero;
				this.P1HeroSelector.ShowItem();
				this.P1WeaponSelector.curItem = GameData.Instance.p1Weapon;
				this.P1WeaponSelector.ShowItem();
			}
			else if (!GameData.Instance.EndlessMode)
			{
				this.caption.transform.GetComponent<LocaleString>().Key = "PvP";
			}
			else
			{
				this.caption.transform.GetComponent<LocaleString>().Key = "Endless";
			}
			this.caption.transform.GetComponent<LocaleString>().RefreshString();
		}

		public void OnItemChanged()
		{
			// Same non-zero hero on both selectors moves P2 to its next item, while item 0 may be
			// shared. A panel with no P2 selector skips this check.
			if (this.P2HeroSelector != null && this.P1HeroSelector.curItem == this.P2HeroSelector.curItem && this.P1HeroSelector.curItem != 0)
			{
				this.P2HeroSelector.NextItem();
			}
		}

		public void OnBackClick()
		{
			SoundManager.Instance.PlayClick();
			base.GetComponent<UIPanel>().Close();
			base.CancelInvoke("StartMultiplayer");
		}

		private bool isNetworkConnected()
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private void StartMultiplayer()
		{
			GameData.Instance.p1Hero = this.P1HeroSelector.curItem;
			// The int overload excludes the upper bound, so the opponent hero is 0 to 7.
			GameData.Instance.p2Hero = UnityEngine.Random.Range(0, 8);
			// Rolls again by recursion until the opponent differs from P1 or is 0.
			if (GameData.Instance.p2Hero != 0 && GameData.Instance.p2Hero == GameData.Instance.p1Hero)
			{
				this.StartMultiplayer();
				return;
			}
			else
			{
				GameData.Instance.p1Weapon = this.P1WeaponSelector.curItem;
				GameData.Instance.p1nick = this.inputText.text;
				// The opponent always gets the same weapon as player 1.
				GameData.Instance.p2Weapon = GameData.Instance.p1Weapon;
				if (GameData.Instance.onlineScenes > 0)
				{
					// With onlineScenes = 3, Range(1, 4) picks "Multiplayer1" to "Multiplayer3".
					// When onlineScenes is 0, no scene loads.
					SceneManager.LoadScene("Multiplayer" + UnityEngine.Random.Range(1, GameData.Instance.onlineScenes + 1));
				}
				return;
			}
		}

		private void StartPVP()
		{
			GameData.Instance.p1Hero = this.P1HeroSelector.curItem;
			GameData.Instance.p1Weapon = this.P1WeaponSelector.curItem;
			GameData.Instance.p2Hero = this.P2HeroSelector.curItem;
			GameData.Instance.p2Weapon = this.P2WeaponSelector.curItem;
			SceneManager.LoadScene("PlayerVsPlayer");
		}

		private void StartSoloEndless()
		{
			GameData.Instance.p1Hero = this.P1HeroSelector.curItem;
			GameData.Instance.p1Weapon = this.P1WeaponSelector.curItem;
			SceneManager.LoadScene("EndlessModeLevelSolo");
		}

		private void StartTwoPlayersEndless()
		{
			GameData.Instance.p1Hero = this.P1HeroSelector.curItem;
			GameData.Instance.p1Weapon = this.P1WeaponSelector.curItem;
			GameData.Instance.p2Hero = this.P2HeroSelector.curItem;
			GameData.Instance.p2Weapon = this.P2WeaponSelector.curItem;
			SceneManager.LoadScene("EndlessModeLevelTwoPlayers");
		}
	}
}
