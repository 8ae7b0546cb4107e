// Stand-in for UnityEngine.UI, written for this project: the state of each control that a player
// would see; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>The value is held between 0 and maxValue.</summary>
    public class Slider : Behaviour
    {
        public float maxValue = 1;
        [SerializeField] float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0, maxValue);
        }
    }
}
