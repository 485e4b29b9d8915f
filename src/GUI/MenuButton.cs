using Game;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GUI
{
    public class MenuButton : MonoBehaviour
    {
        /// <summary>
        /// Loads the main menu, which reopens the multiplayer panel or the mode panel and its
        /// level list.
        /// </summary>
        public void BackToMenu()
        {
            GameData.Instance.AutoShowMultiplayerPanel = GameData.Instance.MultiplayerMode;
            GameData.Instance.AutoShowLevelsPanel = !GameData.Instance.MultiplayerMode;
            SceneManager.LoadScene("MainMenu");
        }
    }
}
