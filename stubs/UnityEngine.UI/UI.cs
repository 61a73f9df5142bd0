// Stand-in for Unity's UI components (UnityEngine.UI): the state that the game's scripts set and
// read, with nothing drawn. A Slider keeps its value between minValue and maxValue.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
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
    }

    public class Slider : Behaviour
    {
        float min, max = 1, current;
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
