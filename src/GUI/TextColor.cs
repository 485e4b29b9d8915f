using Game;
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
	public class TextColor : MonoBehaviour
	{
		private Text textField;

		private void Start()
		{
			this.textField = base.GetComponent<Text>();
			// Classic style (0) gets white text and every other style gets black.
			this.textField.color = (GameData.Instance.backgroundStyle != 0 ? Color.black : Color.white);
		}
	}
}
