/*
 * Runs a carousel that cycles through sprites on a child Image named CurItem. Next and previous
 * wrap around the array. Each change animates the current image sliding off while it shrinks and
 * fades, then snaps the image back and swaps in the new sprite, and tells the parent through
 * OnItemChanged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GUI
{
    public class Selector : MonoBehaviour
    {
        public Sprite[] sprites;
        internal int curItem = 0;
        internal int prevItem;
        internal int nextItem;
        private Image itemImage;
        private Vector2 initialPos;
        private Vector2 direction;
        private float distance;
        private RectTransform imageRect;

        // Use this for initialization
        void Start()
        {
            ShowItem();
        }

        /// <summary>
        /// Also caches the image and its rect, which Transition needs. Neighbours wrap: with three
        /// sprites and curItem 0, prevItem is 2 and nextItem is 1.
        /// </summary>
        public void ShowItem()
        {
            itemImage = transform.Find("CurItem").GetComponent<Image>();
            imageRect = itemImage.transform as RectTransform;
            prevItem = curItem - 1;
            if (prevItem < 0)
                prevItem = sprites.Length - 1;
            nextItem = curItem + 1;
            if (nextItem > sprites.Length - 1)
                nextItem = 0;
            itemImage.sprite = sprites[curItem];
        }

        public void NextItem()
        {
            curItem++;
            if (curItem > sprites.Length - 1)
                curItem = 0;
            // Stopping by name cancels a slide already in progress, so two coroutines never move
            // the same image at once.
            StopCoroutine("Transition");
            StartCoroutine("Transition", new Vector2(-160, 0));
            transform.parent.SendMessage("OnItemChanged",SendMessageOptions.DontRequireReceiver);
        }

        public void PrevItem()
        {
            curItem--;
            if (curItem < 0)
                curItem = sprites.Length - 1;
            StopCoroutine("Transition");
            StartCoroutine("Transition", new Vector2(160, 0));
            transform.parent.SendMessage("OnItemChanged", SendMessageOptions.DontRequireReceiver);
        }

        IEnumerator Transition(Vector2 targetPos)
        {
            Vector2 start = imageRect.anchoredPosition;
            direction = targetPos - imageRect.anchoredPosition;
            distance = (targetPos - imageRect.anchoredPosition).magnitude;
            float i = 0f;
            while (i < 1)
            {
                // i runs from 0 to 1 over 0.2 seconds; at i = 0.5 the image is halfway, at scale
                // 0.625 and half alpha.
                i += Time.deltaTime / 0.2f;
                imageRect.anchoredPosition = Vector2.Lerp(start, targetPos, i);
                imageRect.localScale = new Vector2(1f - i * 0.75f, 1f - i * 0.75f);
                itemImage.color = new Color(itemImage.color.r, itemImage.color.g, itemImage.color.b, 1 - i);
                // Skipping the yield once i reaches 1 lets the reset below run in the same frame.
                if (i < 1)
                    yield return null;
            }
            imageRect.anchoredPosition = Vector2.zero;
            imageRect.localScale = Vector2.one;
            itemImage.color = new Color(itemImage.color.r, itemImage.color.g, itemImage.color.b, 1f);
            // The new sprite appears only after the reset, so it shows at full size and alpha in
            // the centre.
            itemImage.sprite = sprites[curItem];
        }
    }
}
