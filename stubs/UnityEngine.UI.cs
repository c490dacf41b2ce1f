// Stand-in for Unity's UI module (UnityEngine.UI): the members that src/ calls; it draws nothing.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }
}
