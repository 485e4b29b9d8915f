using UnityEngine;
using UnityEngine.SceneManagement;

namespace GUI
{
    public class MenuButton : MonoBehaviour
    {
        /// <summary>
        /// Loads the level selection scene by name, so that name must exist in the build settings.
        /// </summary>
        public void BackToMenu()
        {
            SceneManager.LoadScene("SelectLevel");
        }
    }
}
