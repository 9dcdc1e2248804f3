/*
 * Connects the level-up dialog's widgets to its controller. Configure stores the controller and
 * writes its level into the label. The close button, wired in Awake, forwards to the controller's
 * Close. The unlocked-item section and view are exposed so the controller can fill them.
 */
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The level-up dialog: the new level, the section of the item it unlocked, a close button.
    /// </summary>
    public class LevelUpView : MonoBehaviour, IConfigurable<LevelUpViewController>
    {
        [SerializeField] private FontController _levelLabel;
        [SerializeField] private GameObject _unlockedItemSection;
        [SerializeField] private LevelUpUnlockedItemView _unlockedItemView;
        [SerializeField] private Button _closeButton;

        private LevelUpViewController _controller;

        public GameObject UnlockedItemSection
        {
            get { return _unlockedItemSection; }
        }

        public LevelUpUnlockedItemView UnlockedItemView
        {
            get { return _unlockedItemView; }
        }

        private void Awake()
        {
            // Configure must run before the first click, because the listener reads _controller
            // when clicked, not when it is added.
            _closeButton.onClick.AddListener(() => _controller.Close());
        }

        public void Configure(LevelUpViewController controller)
        {
            _controller = controller;
            _levelLabel.text = controller.Level.ToString();
        }
    }
}
