/*
 * Writes a nickname into this Text, colored white on the default background and black otherwise.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;

namespace GUI
{
    public class PlayerNickname : MonoBehaviour
    {
        public string[] oppNicks;
        public bool randomNick;
        private Text textComponent;
        // Use this for initialization
        void Start()
        {
            textComponent = GetComponent<Text>();
            textComponent.color = GameData.Instance.backgroundStyle == BackgroundStyle.Default ? Color.white : Color.black;
            // With randomNick set, a random entry of oppNicks is stored in p2nick for other code
            // to read. Random.Range's upper bound is exclusive for ints, so every index can be
            // picked and none lies out of range.
            if (!randomNick)
            {
                textComponent.text = GameData.Instance.p1nick;
            }
            else
            {
                GameData.Instance.p2nick = oppNicks[UnityEngine.Random.Range( 0, oppNicks.Length)];
                textComponent.text = GameData.Instance.p2nick;
            }
        }
    }
}
