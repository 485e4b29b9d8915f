/*
 * Reloads the active scene, clears the paused and completed flags and resets the time scale to 1,
 * so the level starts fresh.
 */
using Game;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace GUI
{
    public class Restart : MonoBehaviour
    {
        public void RestartLevel()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            LevelManager.Instance.paused = false;
            LevelManager.Instance.completed = false;
            Time.timeScale = 1f;
        }
    }
}
