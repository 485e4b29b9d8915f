/*
 * Sets LevelManager's paused flag when its button is pressed or Escape is hit; nothing here clears
 * it.
 */
using Game;
using UnityEngine;

namespace GUI
{
    public class PauseButton : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Pause();
            }
        }

        public void Pause()
        {
            LevelManager.Instance.paused = true;
        }
    }
}
