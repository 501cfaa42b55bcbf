// A stand-in for Unity's UI controls (Unity is not rebuilt): they keep state; the host calls what each control is wired to.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour { }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;
    }
}
