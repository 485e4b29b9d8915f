/*
 * Shows the end-of-round message, enlarges it toward the zoom scale, then opens the result panel
 * and removes itself. Start picks the text colour from the background style and the wording from
 * the GameData mode flags and LevelManager's win flag, and Update drives the zoom each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

namespace GUI
{
	public class LevelEndText : MonoBehaviour 
	{
		#region PUBLIC_MEMBERS
		public float showTime = 1f;
		public float zoomFactor = 2f;
		public float zoomSpeed = 10f;
		#endregion
		#region PRIVATE_MEMBERS
		private Vector2 startSize;
		private RectTransform r_tform;
		#endregion
		#region METHODS_MESSAGES_API
		void Start () 
		{
			r_tform = (RectTransform)transform;
			startSize = r_tform.sizeDelta;

			GetComponent<Text>().color = GameData.Instance.backgroundStyle != BackgroundStyle.Default
				? Color.black : Color.white;
			if(!GameData.Instance.EndlessMode && !GameData.Instance.TwoPlayersMode)
			{
				// In two-player mode a true isWin means player one won; endless mode always
				// reports a death.
				GetComponent<Text>().text = !LevelManager.Instance.isWin ? "Lose!" : "Win!";
			}
			else if(!GameData.Instance.EndlessMode && GameData.Instance.TwoPlayersMode)
			{
				GetComponent<Text>().text = !LevelManager.Instance.isWin ? "Player 2 wins!" : "Player 1 wins!";
			}
			else if(GameData.Instance.EndlessMode)
			{
				GetComponent<Text>().text = "You died!" ;
			}
		}
		
		void Update () 
		{
			// Each frame the scale closes a frame-time share of the remaining gap, so growth slows
			// near zoomFactor; Vector3 == compares within a small tolerance, which lets the check
			// below succeed.
			r_tform.localScale = Vector3.Lerp(r_tform.localScale, Vector3.one * zoomFactor, 
			                                  Time.deltaTime * zoomSpeed);
			if(r_tform.localScale == Vector3.one * zoomFactor)
			{
				LevelManager.Instance.resultPanel.Show();
				Destroy(gameObject);
			}
		}
		#endregion 
	}
}
