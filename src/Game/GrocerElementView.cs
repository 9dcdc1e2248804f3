/*
 * Shows one grocer in the popup's carousel from its controller's model and passes upgrade taps to
 * that controller. It exposes the item collection view and the upgrade button's transform for
 * other code to use. When the slot is cleaned up, the controller is dismissed and released.
 */
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One grocer of the popup: its name and guide, its ingredients, and the upgrade button.
    /// </summary>
    public class GrocerElementView : MonoBehaviour, IConfigurable<GrocerElementViewController>, ICollectionViewElement
    {
        [SerializeField] private FontController _nameLabel;
        [SerializeField] private Image _npcImage;
        [SerializeField] private Image _headerImage;
        [SerializeField] private CollectionView _itemCollectionView;
        [SerializeField] private GameObject _upgradeContainer;
        [SerializeField] private Button _upgradeButton;

        private GrocerElementViewController _controller;

        public int Index { get; set; }

        public CollectionView ItemCollectionView
        {
            get { return _itemCollectionView; }
        }

        public Transform UpgradeButtonTransform
        {
            get { return _upgradeButton.transform; }
        }

        private void Awake()
        {
            // The listener reads _controller when the button is tapped, so the tap goes to the
            // grocer from the latest Configure.
            _upgradeButton.onClick.AddListener(() => _controller.OnUpgradeTapped());
        }

        public void Configure(GrocerElementViewController controller)
        {
            _controller = controller;
            _nameLabel.text = controller.Model.GrocerName;
            _npcImage.AsyncLoadSprite(controller.Model.NpcThumbnail);
            _headerImage.AsyncLoadSprite(controller.Model.ShopHeaderThumbnail);
            _upgradeContainer.SetActive(controller.ShouldShowUpgrade);
        }

        /// <summary>
        /// The carousel slot is leaving the screen or is handed another grocer.
        /// </summary>
        public void CleanUpElement()
        {
            // Because of the null check, a second cleanup or one before any Configure does
            // nothing. Clearing the field means Dismiss runs once for each configured controller.
            if (_controller != null)
            {
                _controller.Dismiss();
                _controller = null;
            }
        }
    }
}
