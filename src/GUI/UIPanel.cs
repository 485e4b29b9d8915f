/*
 * Shows and hides a panel either by toggling it active or by sliding its anchoredPosition. Show
 * slides to zero and Close slides back to the position recorded in Awake. Both first stop running
 * coroutines, so a new slide replaces a half-done one. Show also broadcasts OnShow so child
 * scripts can refresh.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GUI
{
	public class UIPanel : MonoBehaviour
	{
		public float effectTime;

		public bool effect = true;

		private Vector2 initialPos;

		private Vector2 direction;

		private float distance;

		private RectTransform PanelRect;

		private void Awake()
		{
			this.PanelRect = (RectTransform)base.transform;
			// The starting position counts as the hidden spot that Close returns to.
			this.initialPos = this.PanelRect.anchoredPosition;
			if (!this.effect)
			{
				base.gameObject.SetActive(false);
			}
		}

		public void Close()
		{
			base.StopAllCoroutines();
			if (!this.effect)
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				base.StartCoroutine(this.MovePanel(this.initialPos));
			}
		}

		private IEnumerator MovePanel(Vector2 targetPos)
		{
			Vector2 startPos = this.PanelRect.anchoredPosition;
			this.direction = targetPos - this.PanelRect.anchoredPosition;
			this.distance = (targetPos - this.PanelRect.anchoredPosition).magnitude;
			float progress = 0f;
			while (true)
			{
				// Progress grows by deltaTime / effectTime; with effectTime 0.5 at 60 fps, that is
				// about 1/30 per frame, roughly 30 frames. Lerp clamps at 1, so the last step
				// lands exactly on the target.
				progress += Time.deltaTime * 1f / this.effectTime;
				this.PanelRect.anchoredPosition = Vector2.Lerp(startPos, targetPos, progress);
				if (progress >= 1f)
				{
					yield break;
				}
				yield return null;
			}
		}

		public void Show()
		{
			base.StopAllCoroutines();
			if (!this.effect)
			{
				base.gameObject.SetActive(true);
				base.transform.SetAsLastSibling();
			}
			else
			{
				base.StartCoroutine(this.MovePanel(Vector2.zero));
			}
			// Handlers such as SelectorPanel.OnShow on this object or its children receive the
			// call, and DontRequireReceiver avoids errors where none exists.
			base.GetComponentInChildren<Component>().BroadcastMessage("OnShow", SendMessageOptions.DontRequireReceiver);
		}
	}
}
