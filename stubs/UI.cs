// Stand-in for TextMeshPro's text and uGUI's image: what they show, printed by Engine.Screen.
namespace TMPro
{
    /// <summary>
    /// A line of text in a colour.
    /// </summary>
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A coloured image.
    /// </summary>
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}
