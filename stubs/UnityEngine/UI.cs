// Stand-in for Unity's UI module (not Unity itself): the UI components that src/ calls, holding what
// they show for the screen print.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class CanvasScaler : Component { }
}
