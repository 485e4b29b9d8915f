// Stand-in for UnityEngine.UI's Text, Image, Button and InputField: they hold what is set and draw
// nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        private string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
    }

    public class InputField : MonoBehaviour
    {
        private string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
    }
}
