/*
 * Fills the locked-grocer dialog from an ILockedViewDataSource and passes the close button to it.
 * Configure must run before OnCloseTapped, because OnCloseTapped uses the source that Configure
 * stores. The source decides which of two requirement layouts appears: level only, or level plus
 * expansion. Each requirement shows a lock or a check mark, set from whether it is met.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class GrocerLockedView : MonoBehaviour, IConfigurable<ILockedViewDataSource>
    {
        /// <summary>
        /// Set by Configure and read by OnCloseTapped.
        /// </summary>
        ILockedViewDataSource _controller;

        [SerializeField]
        FontController _questTitleText;
        [SerializeField]
        FontController _questBodyText;
        [SerializeField]
        FontController _guideNameText;
        [SerializeField]
        FontController _guideInfoText;
        [SerializeField]
        Image _guideImage;

        [Space(10f)]

        [SerializeField]
        GameObject _requirementLevelContainer;
        [SerializeField]
        FontController _levelOnlyLevelText;
        [SerializeField]
        GameObject _levelOnlyLockImage;
        [SerializeField]
        GameObject _levelOnlyCheckImage;

        [Space(10f)]

        [SerializeField]
        GameObject _requirementLevelAndExpansionContainer;
        [SerializeField]
        FontController _bothRequirementLevelText;
        [SerializeField]
        GameObject _bothRequirementLevelLockImage;
        [SerializeField]
        GameObject _bothRequirementLevelCheckImage;
        [SerializeField]
        FontController _bothRequirementExpansionText;
        [SerializeField]
        GameObject _bothRequirementExpansionGoButton;
        [SerializeField]
        GameObject _bothRequirementExpansionCheckImage;

        #region IConfigurable

        public void Configure(ILockedViewDataSource controller)
        {
            _controller = controller;

            // Formatting with "{0}" turns a null header, message or guide text into an empty
            // string, so the label never receives null.
            _questTitleText.text = string.Format("{0}", _controller.LockedMessageHeader);
            _questBodyText.text = string.Format("{0}", _controller.LockedMessage);
            _guideNameText.text = string.Format("{0}", _controller.GuideName);
            _guideInfoText.text = string.Format("{0}", _controller.GuideJobName);
            _guideImage.AsyncLoadSprite(_controller.GuideThumbnail);

            // One container is active at a time. With MinExpansion 0 the level-only block shows;
            // with any other value the combined block shows.
            _requirementLevelContainer.SetActive(!_controller.HasExpansionRequirement);
            _requirementLevelAndExpansionContainer.SetActive(_controller.HasExpansionRequirement);
            if (_controller.HasExpansionRequirement)
            {
                _bothRequirementLevelText.text = AppStrings.Instance.StringForKey("GROCER:LOCKED_MIN_LEVEL", new object[] { _controller.MinLevel });
                // Lock and check are set from the same flag with opposite values, so only one of
                // them is visible.
                _bothRequirementLevelLockImage.SetActive(!_controller.IsLevelRequirementMet);
                _bothRequirementLevelCheckImage.SetActive(_controller.IsLevelRequirementMet);

                // The expansion text names the required minimum of expansions.
                _bothRequirementExpansionText.text = AppStrings.Instance.StringForKey("GROCER:LOCKED_EXPANSION", new object[] { _controller.MinExpansion });
                // The go button takes the place of the check mark while the expansion requirement
                // is unmet.
                _bothRequirementExpansionGoButton.SetActive(!_controller.IsExpansionRequirementMet);
                _bothRequirementExpansionCheckImage.SetActive(_controller.IsExpansionRequirementMet);
            }
            else
            {
                _levelOnlyLevelText.text = AppStrings.Instance.StringForKey("GROCER:LOCKED_MIN_LEVEL", new object[] { _controller.MinLevel });
                _levelOnlyLockImage.SetActive(!_controller.IsLevelRequirementMet);
                _levelOnlyCheckImage.SetActive(_controller.IsLevelRequirementMet);
            }
        }

        #endregion

        /// <summary>
        /// Close-button handler; the controller does the hiding.
        /// </summary>
        public void OnCloseTapped()
        {
            _controller.OnCloseDialog();
        }
    }
}
