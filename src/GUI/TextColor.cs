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
			// Classic style gets white text and every other style gets black.
			this.textField.color = (GameData.Instance.backgroundStyle != BackgroundStyle.Default ? Color.black : Color.white);
		}
	}
}
