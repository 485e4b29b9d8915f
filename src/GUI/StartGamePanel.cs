/*
 * A menu panel that either loads the saved level or opens the level-select or hero-selector panel.
 * Each button sets the GameData mode flags that the selector panel reads when it is shown. Start
 * clears both players' hero and weapon picks to 0.
 */
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GUI
{
	public class StartGamePanel : MonoBehaviour
	{
		public UIPanel LevelSelectPanel;

		public UIPanel SelectorPanel;

		public bool TwoPlayersPanel;

		public void OnBackClick()
		{
			SoundManager.Instance.PlayClick();
			base.GetComponent<UIPanel>().Close();
		}

		public void OnContinueClick()
		{
			SoundManager.Instance.PlayClick();
			if (this.TwoPlayersPanel)
			{
				// The build index is the level offset by the non-level scenes; e.g. 3 non-level
				// scenes and level 2 load index 5.
				SceneManager.LoadScene(GameData.Instance.nonLevelScenes + GameData.Instance.curTwoPlayersLevel);
			}
			else
			{
				SceneManager.LoadScene(GameData.Instance.nonLevelScenes + GameData.Instance.curSoloLevel);
			}
			// All mode flags are cleared, so the loaded level runs as a plain level.
			GameData.Instance.EndlessMode = false;
			GameData.Instance.TwoPlayersMode = false;
			GameData.Instance.MultiplayerMode = false;
		}

		public void OnEndlessModeClick()
		{
			SoundManager.Instance.PlayClick();
			GameData.Instance.EndlessMode = true;
			// TwoPlayersPanel decides whether SelectorPanel.OnStartClick takes the two-player
			// endless branch or the solo endless branch.
			GameData.Instance.TwoPlayersMode = this.TwoPlayersPanel;
			GameData.Instance.MultiplayerMode = false;
			this.SelectorPanel.Show();
		}

		public void OnLevelSelectClick()
		{
			SoundManager.Instance.PlayClick();
			GameData.Instance.EndlessMode = false;
			GameData.Instance.TwoPlayersMode = false;
			GameData.Instance.MultiplayerMode = false;
			this.LevelSelectPanel.Show();
		}

		public void OnPvPClick()
		{
			SoundManager.Instance.PlayClick();
			GameData.Instance.EndlessMode = false;
			// Endless off and TwoPlayers on is the flag pair that SelectorPanel starts as PvP.
			GameData.Instance.TwoPlayersMode = true;
			GameData.Instance.MultiplayerMode = false;
			this.SelectorPanel.Show();
		}

		private void Start()
		{
			GameData.Instance.p1Hero = 0;
			GameData.Instance.p2Hero = 0;
			GameData.Instance.p1Weapon = 0;
			GameData.Instance.p2Weapon = 0;
		}
	}
}
