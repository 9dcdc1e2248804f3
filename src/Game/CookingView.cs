/*
 * Drives the cooking dialog's buttons and panels from a CookingViewController. Awake hooks each
 * button to a controller call and registers the view for show events. Configure, which must run
 * before a tap or a show, stores the controller and decides which actions, labels, mastery
 * progress and event loot appear. When the view starts to show, the controller is asked to fill
 * the recipe list and the ingredient area.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The cooking dialog: recipe list, ingredients of the selected recipe, and the cook, learn,
    /// buy-ingredients and find-ingredient actions that fit the selection.
    /// </summary>
    public class CookingView : MonoBehaviour, IConfigurable<CookingViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField] private CollectionView _recipeList;
        [SerializeField] private RectTransform _ingredientContainer;

        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _cookButton;
        [SerializeField] private FontController _cookButtonLabel;
        [SerializeField] private Button _learnButton;
        [SerializeField] private FontController _learnCostLabel;
        [SerializeField] private Image _learnCostIcon;
        [SerializeField] private FontController _learnTimeLabel;
        [SerializeField] private Button _buyIngredientsButton;
        [SerializeField] private FontController _buyIngredientsCostLabel;
        [SerializeField] private Button _getIngredientButton;

        [SerializeField] private GameObject _masteryContainer;
        [SerializeField] private Slider _masteryProgressBar;
        [SerializeField] private Image _masteryNextLevelIcon;
        [SerializeField] private Button _masteryInfoButton;
        [SerializeField] private Image _eventLootImage;

        private CookingViewController _controller;
        private CookingCollectionView _collectionView;

        /// <summary>
        /// The recipe list's own view sits beside its collection view.
        /// </summary>
        private void Awake()
        {
            // GetOrAddComponent reuses a CookingCollectionView already on the list rather than
            // adding a second one.
            _collectionView = _recipeList.GetOrAddComponent<CookingCollectionView>();
            // Registers this view for OnViewShowBegin through the helper on the same GameObject.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
            // Each handler reads _controller at tap time, so it acts on whichever controller
            // Configure set last.
            _closeButton.onClick.AddListener(() => _controller.DismissDialog());
            _cookButton.onClick.AddListener(() => _controller.PerformCraft());
            _learnButton.onClick.AddListener(() => _controller.LearnTapped());
            _buyIngredientsButton.onClick.AddListener(() => _controller.PurchasePartsForCraft());
            _getIngredientButton.onClick.AddListener(() => _controller.GetMissingIngredient());
            _masteryInfoButton.onClick.AddListener(() => _controller.OpenMasteryInfoView());
        }

        /// <summary>
        /// An unknown recipe offers learning; a known one cooking when its ingredients are stored,
        /// or else buying or finding them. With no selection no action shows.
        /// </summary>
        public void Configure(CookingViewController controller)
        {
            _controller = controller;

            bool selected = controller.IsCraftSelected;
            bool known = selected && controller.IsKnownRecipe();
            // For example, a known recipe with missing ingredients gives canCook false, so the buy
            // and find buttons show and the cook button hides; an unknown recipe shows only the
            // learn button.
            bool canCook = known && controller.CanPerformCraft();

            _learnButton.gameObject.SetActive(selected && !known);
            _cookButton.gameObject.SetActive(canCook);
            _buyIngredientsButton.gameObject.SetActive(known && !canCook);
            _getIngredientButton.gameObject.SetActive(known && !canCook);

            // The cook label and the buy cost are filled even when their buttons are hidden.
            _cookButtonLabel.text = controller.GetCookLabelForAppliance();
            _buyIngredientsCostLabel.text = controller.GetCraftPerformCost().ToString();
            // The learn cost, icon and time are read from the controller only when the learn
            // button shows.
            if (selected && !known)
            {
                _learnCostLabel.text = controller.GetDiscoveryCost().ToString();
                _learnCostIcon.AsyncLoadSprite(controller.GetDiscoverCostIcon());
                _learnTimeLabel.text = TimeUtils.FormatShortTimeString(controller.GetDiscoveryTime());
            }

            bool showMastery = selected && controller.IsMasteryRecipe();
            _masteryContainer.SetActive(showMastery);
            _masteryInfoButton.gameObject.SetActive(showMastery);
            if (showMastery)
            {
                // At the top mastery level the bar is drawn full, without asking the controller
                // for progress.
                _masteryProgressBar.value = controller.IsMaxMasteryLevel() ? 1f : controller.GetMasteryProgress();
                _masteryNextLevelIcon.AsyncLoadSprite(controller.GetMasteryNextLevelIcon());
            }

            // The event loot image does not depend on whether a recipe is selected.
            _eventLootImage.gameObject.SetActive(controller.HasEventLoot());
            if (controller.HasEventLoot())
            {
                _eventLootImage.AsyncLoadSprite(controller.GetEventLootImage());
            }
        }

        public void OnViewShowBegin(GameObject view)
        {
            // This relies on Configure having run first, since _controller is set only there.
            _controller.PresentCollectionViewController(_collectionView);
            _controller.PresentIngredientViewControllers(_ingredientContainer);
        }

        public void ShowCloseButton()
        {
            _closeButton.gameObject.SetActive(true);
        }

        public void HideCloseButton()
        {
            _closeButton.gameObject.SetActive(false);
        }
    }
}
