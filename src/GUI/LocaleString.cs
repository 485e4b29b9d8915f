/*
 * Fills the child Text with the localized word for Key on start, and again whenever RefreshString
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
    public class LocaleString : MonoBehaviour
    {
        public string Key;
        private void Start()
        {
            RefreshString();
        }
        public void RefreshString()
        {
            GetComponentInChildren<Text>().text = LocalizationManager.instance.GetWord(Key);
        }
    }
}
