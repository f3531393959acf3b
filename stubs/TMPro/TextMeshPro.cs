// Stands in for TextMesh Pro's TextMeshPro: text and colour kept as state (nothing is drawn).
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshPro : Graphic
    {
        public string text = "";

        public float alpha
        {
            get { return color.a; }
            set { color.a = value; }
        }
    }
}
