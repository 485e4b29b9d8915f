/*
 * Counts elapsed level time in fixed steps while LevelManager reports the level active and not
 * completed, and shows it with one decimal. The counter and its parent label are white on the
 * classic style and black otherwise.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
	public class Timer : MonoBehaviour
	{
		private Text timeTextField;

		private float time;

		private void FixedUpdate()
		{
			if (!LevelManager.Instance.completed && LevelManager.Instance.active)
			{
				this.time += Time.fixedDeltaTime;
				// E.g. 75 fixed steps of 0.02 s add up to 1.5 and display "1.5".
				this.timeTextField.text = string.Format("{0:f1}", this.time);
			}
		}

		private void Start()
		{
			this.timeTextField = base.GetComponentInChildren<Text>();
			this.timeTextField.text = "0.0";
			this.timeTextField.color = (GameData.Instance.backgroundStyle != BackgroundStyle.Default ? Color.black : Color.white);
			// The parent label takes the same colour as the counter.
			base.transform.parent.GetComponent<Text>().color = this.timeTextField.color;
		}
	}
}
