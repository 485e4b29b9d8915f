/*
 * Runs the main menu, where each button plays a click sound and opens its panel, and Escape opens
 * the exit panel. On start it reads flags in GameData to reopen either the one- or two-player
 * panel with the level list, or the multiplayer panel, so a player coming back from a level
 * returns to the menu they left.
 */
using Game;
using UnityEngine;

namespace GUI
{
    public class MainMenu : MonoBehaviour
    {
        public UIPanel _1PlayerPanel;
        public UIPanel _2PlayersPanel;
        public UIPanel multiplayerPanel;
        public UIPanel optionsPanel;
        public UIPanel stylePanel;
        public UIPanel levelSelectPanel;
        public UIPanel exitPanel;
        // Use this for initialization
        void Start ()
        {
            // The level list wins: the multiplayer flag is only checked when AutoShowLevelsPanel
            // is false.
            if (GameData.Instance.AutoShowLevelsPanel)
            {
                if (!GameData.Instance.TwoPlayersMode)
                {
                    _1PlayerPanel.Show();
                }
                else
                {
                    _2PlayersPanel.Show();
                }
                levelSelectPanel.Show();
            }
            else if (GameData.Instance.AutoShowMultiplayerPanel)
            {
                multiplayerPanel.Show();
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                exitPanel.Show();
            }
        }

        public void _1PlayerClick()
        {
            SoundManager.Instance.PlayClick();
            _1PlayerPanel.Show();
        }
        public void _2PlayerClick()
        {
            SoundManager.Instance.PlayClick();
            _2PlayersPanel.Show();
        }

        public void OnMultiplayerClick()
        {
            SoundManager.Instance.PlayClick();
            // Choosing multiplayer clears the endless and two-player flags, so later scenes see
            // only the multiplayer mode set in GameData.
            GameData.Instance.EndlessMode = false;
            GameData.Instance.TwoPlayersMode = false;
            GameData.Instance.MultiplayerMode = true;
            multiplayerPanel.Show();
        }

        public void optionsPanelClick()
        {
            SoundManager.Instance.PlayClick();
            optionsPanel.Show();
        }

        public void stylePanelClick()
        {
            SoundManager.Instance.PlayClick();
            stylePanel.Show();
        }

        /// <summary>
        /// Unlike the other handlers, this one plays no click sound.
        /// </summary>
        public void ExitClick()
        {
            exitPanel.Show();
        }
    }

}
