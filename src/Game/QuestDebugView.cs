using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Editor-only overlay that names the quest a dialog shows.
    /// </summary>
    public class QuestDebugView : MonoBehaviour, IConfigurable<QuestDebugViewConfig>
    {
        private Text _label;

        /// <summary>
        /// Adds the overlay to the dialog in the editor; elsewhere there is none and this is null.
        /// </summary>
        public static QuestDebugView GetOrAddDebugView(GameObject view)
        {
            return Application.isEditor ? view.GetOrAddComponent<QuestDebugView>() : null;
        }

        private void Awake()
        {
            var labelObject = new GameObject("QuestDebugLabel");
            labelObject.transform.SetParent(transform, false);
            _label = labelObject.AddComponent<Text>();
        }

        public void Configure(QuestDebugViewConfig config)
        {
            _label.text = "Quest " + config.questId;
        }
    }
}
