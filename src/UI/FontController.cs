using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// A label: its text and color go to the Text beside it. OnReuse puts back the label's first
    /// look (empty text, first color and size) before a reused view fills it again.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class FontController : MonoBehaviour
    {
        private bool _hasDefaults;
        private Color _defaultColor;
        private int _defaultFontSize;

        private Text Label
        {
            get
            {
                Text label = this.GetOrAddComponent<Text>();
                if (!_hasDefaults)
                {
                    _hasDefaults = true;
                    _defaultColor = label.color;
                    _defaultFontSize = label.fontSize;
                }
                return label;
            }
        }

        public string text
        {
            get { return Label.text; }
            set { Label.text = value ?? ""; }
        }

        public Color color
        {
            get { return Label.color; }
            set { Label.color = value; }
        }

        public void OnReuse()
        {
            Text label = Label;
            label.text = "";
            label.color = _defaultColor;
            label.fontSize = _defaultFontSize;
        }
    }
}
