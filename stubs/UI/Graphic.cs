// Stands in for UnityEngine.UI's Graphic, Text and Image: what they show, kept as state (nothing is drawn).
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class CanvasScaler : MonoBehaviour { }

    public class GraphicRaycaster : MonoBehaviour { }
}
