// Stand-in for Unity's UI components, which can't be had here and are not rebuilt: only the text
// and the fill they hold; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}
