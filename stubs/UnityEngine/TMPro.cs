// Stand-in for the TextMeshPro package (TMPro): texts, the input field and the dropdown. Nothing
// is drawn; a text's lines are its lines split at '\n'.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
    }

    public class TMP_TextInfo
    {
        public int lineCount;
    }

    public class TextMeshProUGUI : TMP_Text
    {
        public TMP_TextInfo textInfo = new TMP_TextInfo();

        public void ForceMeshUpdate() => textInfo.lineCount = text == "" ? 0 : text.Split('\n').Length;
    }

    public class TMP_InputField : Selectable
    {
        /// <summary>
        /// The field selected last holds the focus.
        /// </summary>
        static TMP_InputField focused;

        string field_text = "";

        public Graphic placeholder;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onSelect = new UnityEvent<string>();

        public string text
        {
            get => field_text;
            set
            {
                value = value ?? "";
                if (field_text == value) return;
                field_text = value;
                onValueChanged.Invoke(value);
            }
        }

        public bool isFocused => ReferenceEquals(focused, this) && !destroyed;

        public void Select()
        {
            focused = this;
            onSelect.Invoke(field_text);
        }
    }

    public class TMP_Dropdown : Selectable
    {
        int dropdown_value;

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => dropdown_value;
            set
            {
                // Any int is stored here, unlike TMP_Dropdown, which clamps the value to the range
                // of its options.
                if (dropdown_value == value) return;
                dropdown_value = value;
                onValueChanged.Invoke(value);
            }
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }
    }
}
