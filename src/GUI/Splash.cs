/*
 * Loads the MainMenu scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GUI
{
	public class Splash : MonoBehaviour
	{
		private void Start()
		{
			SceneManager.LoadScene("MainMenu");
		}

		private void Update()
		{
		}
	}
}
