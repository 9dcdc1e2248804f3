using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One recipe of the cooking list. Tapping an unlocked recipe selects it; tapping a locked one
    /// clears the selection, since nothing can be done with it. The list is laid out again after a
    /// tap, so each row marks whether it is the selected one.
    /// </summary>
    public class CookingRowView : MonoBehaviour, IConfigurable<CookingRowViewConfig>, ICollectionViewElement
    {
        [SerializeField] private FontController _nameLabel;
        [SerializeField] private FontController _timeLabel;
        [SerializeField] private Image _thumbnail;
        [SerializeField] private GameObject _lockedOverlay;
        [SerializeField] private FontController _lockedLevelLabel;
        [SerializeField] private GameObject _selectionMark;
        [SerializeField] private Button _button;

        private CookingRowViewConfig _config;

        public int Index { get; set; }

        private void Awake()
        {
            _button.onClick.AddListener(OnRowTapped);
        }

        public void Configure(CookingRowViewConfig config)
        {
            _config = config;
            AppCraftMessage craft = config.craftMessage;

            _nameLabel.text = craft.Name;
            _timeLabel.text = TimeUtils.FormatShortTimeString(craft.Maturity);
            if (craft.ProductItemMessage != null)
            {
                _thumbnail.AsyncLoadSprite(craft.ProductItemMessage.CellBoardItem.thumbnail);
            }

            _lockedOverlay.SetActive(!craft.IsUnlocked());
            _lockedLevelLabel.gameObject.SetActive(craft.BaseCraft.minLevel > UserInfo.Instance.Level);
            _lockedLevelLabel.text = string.Format(AppSharedStrings.ItemLockedLevelString, craft.BaseCraft.minLevel);
            _button.interactable = craft.IsSelectionEnabled;
            _selectionMark.SetActive(Index == config.controller.SelectedCraftIndex);
        }

        public void Cleanup()
        {
            _selectionMark.SetActive(false);
            _config = null;
        }

        private void OnRowTapped()
        {
            CookingCollectionViewController controller = _config.controller;
            if (_config.craftMessage.IsUnlocked())
            {
                controller.OnElementSelected(Index);
            }
            else
            {
                controller.DeselectCurrentElement();
            }
            controller.Refresh(false);
        }
    }
}
