using Game;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace GUI
{
    public class NextButton : MonoBehaviour {

        public void LoadNextLevel()
        {
            SoundManager.Instance.PlayClick();
            Scene s = SceneManager.GetActiveScene();
            // Level scenes follow the nonLevelScenes entries in build order; after the last level,
            // play wraps to the first.
            if (s.buildIndex < SceneManager.sceneCountInBuildSettings - 1)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                // Set right after the load call; LevelManager.Instance must survive the scene
                // change for this to matter.
                LevelManager.Instance.paused = false;
            }
            else 
            {
                SceneManager.LoadScene(GameData.Instance.nonLevelScenes);
                LevelManager.Instance.paused = false;
            }
        }
    }
}
