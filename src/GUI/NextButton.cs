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
            // Level scenes are assumed to sit before the trailing nonLevelScenes entries in build
            // order; past that, play wraps to build index 2.
            if (s.buildIndex <= SceneManager.sceneCountInBuildSettings - GameData.Instance.nonLevelScenes)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                // Set right after the load call; LevelManager.Instance must survive the scene
                // change for this to matter.
                LevelManager.Instance.paused = false;
            }
            else 
            {
                SceneManager.LoadScene(2);
                LevelManager.Instance.paused = false;
            }
        }
    }
}
