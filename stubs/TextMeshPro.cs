// Stand-in for TextMeshPro (TMPro): text, input fields and dropdowns as plain state.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro;

public class TMP_Text : Component
{
    public string text;
}

public class TMP_InputField : Component
{
    public UnityEvent<string> onValueChanged = new UnityEvent<string>();
    string value = "";

    public string text
    {
        get => value;
        set
        {
            this.value = value;
            onValueChanged.Invoke(value);
        }
    }
}

public class TMP_Dropdown : Component
{
    public List<OptionData> options = new List<OptionData>();
    public UnityEvent<int> onValueChanged = new UnityEvent<int>();
    int selected;

    public int value
    {
        get => selected;
        // The value is not clamped to the option range here, while TMP's dropdown keeps it between
        // 0 and the last option.
        set
        {
            if (value != selected)
            {
                selected = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class OptionData
    {
        public string text;
    }
}
