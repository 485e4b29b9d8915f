/*
 * Slides a UI panel toward a target position: ActivateEffect starts a coroutine that waits
 * briefly, then moves the RectTransform a fraction of the remaining distance each frame.
 */
using UnityEngine;
using System.Collections;

namespace GUI
{
    public class PanelEffect : MonoBehaviour
    {
        public float moveSpeed = 1f;
        RectTransform panel_tform;

        void Awake()
        {
            panel_tform = GetComponent<RectTransform>();
        }

        public void ActivateEffect(Vector3 targetPosition)
        {
            StartCoroutine(MovePanel(targetPosition, moveSpeed));
        }

        IEnumerator MovePanel(Vector3 pos, float speed)
        {
            yield return new WaitForSeconds(.01f);
            // With moveSpeed 0.5, each frame halves the remaining gap, 100 to 50 to 25 units, so
            // the panel eases in. Mathf.Lerp clamps the speed, so a value of 1 or more lands in
            // one frame.
            while (panel_tform.position != pos)
            {
                // The loop ends once position matches pos within Vector3's tolerance.
                panel_tform.position = new Vector3(Mathf.Lerp(panel_tform.position.x, pos.x, speed), Mathf.Lerp(panel_tform.position.y, pos.y, speed), Mathf.Lerp(panel_tform.position.z, pos.z, speed));
                Debug.Log(panel_tform.position);
                yield return null;
            }
        }
    }
}
