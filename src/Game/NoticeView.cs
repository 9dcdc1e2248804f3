using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A notice dialog whose only button closes it.
    /// </summary>
    public class NoticeView : MonoBehaviour
    {
        [SerializeField] private Button _closeButton;

        private void Awake()
        {
            _closeButton.onClick.AddListener(() => GetComponent<Dialog>().Hide());
        }
    }
}
