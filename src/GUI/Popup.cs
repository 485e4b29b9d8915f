/*
 * Shows a short-lived text popup over a world point. It moves itself onto the canvas, rises toward
 * a spot distance pixels above that point while fading, and destroys itself after popupTime
 * seconds. The screen position is worked out again each frame, so the popup follows the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

namespace GUI
{
    public class Popup : MonoBehaviour
    {
        public Vector3 collisionPoint;
        internal string popupString;
        private RectTransform r_tform;
        private float transparency;
        private float time = 0f;
        public float popupTime = 0.6f;

        private float xPos;
        private float yPos;
        public float distance = 1.0f;
        public float speedUp = 1f;
        private Text text;
        private Vector3 startScreenPoint;
        private Vector3 endScreenPoint;
        private Camera cam;
        private Canvas canvas;

        // Use this for initialization
        void Start()
        {
            text = GetComponent<Text>();
            canvas = FindObjectOfType<Canvas>();
            // Screen positions come from the camera on the Camera2DFollow object, so the scene
            // must contain one.
            cam = FindObjectOfType<Camera2DFollow>().GetComponent<Camera>();
            transform.SetParent(canvas.transform);
            GetComponent<Text>().text = popupString;
            r_tform = (RectTransform)transform;
            startScreenPoint = cam.WorldToScreenPoint(collisionPoint);
            r_tform.position = startScreenPoint;
            Destroy(gameObject, popupTime);
        }

        // Update is called once per frame
        void Update()
        {
            time += Time.deltaTime;

            startScreenPoint = cam.WorldToScreenPoint(collisionPoint);
            endScreenPoint = startScreenPoint + new Vector3(0f, distance, 0);
            xPos = startScreenPoint.x;

            // Lerping by deltaTime times speedUp covers a fraction of the remaining rise each
            // frame, so the popup slows as it nears the top.
            yPos = Mathf.Lerp(r_tform.position.y, endScreenPoint.y, Time.deltaTime * speedUp);
            // While the point is off screen the position is not updated, and the popup stays where
            // it was.
            if (xPos <= Screen.width && yPos <= Screen.height && xPos >= 0 && yPos >= 0)
            {
                r_tform.position = new Vector3(xPos, yPos, 0);
            }
            // With popupTime 0.6, alpha is 0.55 at 0.3 seconds and falls to 0.05 just as Destroy
            // fires.
            transparency = 1.05f - time / popupTime;
            text.color = new Color(text.color.r, text.color.g, text.color.b, transparency);
        }
    }
}
