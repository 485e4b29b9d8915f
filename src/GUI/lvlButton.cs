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

		/// <summary>
		/// The buttons stand in level order, so the sibling index is the level's index.
		/// </summary>
		private void Start()
		{
			int level = base.transform.GetSiblingIndex();
			this.sceneIndex = GameData.Instance.nonLevelScenes + level;
			this.lockedImage.enabled = GameData.Instance.Levels[level].locked;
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
