using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GUI
{
	public class lvlButton : MonoBehaviour
	{
		public Image[] starImages;

		public Image lockedImage;

		internal int sceneIndex;

		public lvlButton()
		{
		}

		public void LoadLevel()
		{
			SoundManager.Instance.PlayClick();
			GameData.Instance.ShowAdsOnLoad = false;
			// sceneIndex is a build index. The ads flag is cleared before the load starts.
			SceneManager.LoadScene(this.sceneIndex);
		}
	}
}
