// Stand-in for Unity's UI package (UnityEngine.UI), TextMeshPro (TMPro) and the Dark UI asset's
// UIElementSound: the values and events the scripts and the scene wiring use; nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool on;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void SetIsOnWithoutNotify(bool value) => on = value;
    }

    public class Slider : Selectable
    {
        private float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// Any value is stored as given; Unity's Slider clamps it to minValue..maxValue and rounds
        /// it when wholeNumbers is set.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        private int current;

        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>
        /// There is no options list and no clamping here; TMP_Dropdown clamps the value to the
        /// option indices.
        /// </summary>
        public int value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace Michsky.UI.Dark
{
    public class UIElementSound : MonoBehaviour
    {
        public AudioSource audioSource;
        public bool enableHoverSound = true;
        public bool enableClickSound = true;
    }
}
