// Stand-in for Unity's UI: Text, Image and Button, components like any other.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
    }
}
