/*
 * Renders the quest dialog's header and hosts its child panels. QuestViewController calls
 * Configure on each refresh, and Configure picks the chain-quest or the normal header. For a chain
 * quest it lays out one progress bubble per step by cloning three template images. When the dialog
 * begins showing, OnViewShowBegin hands the list, task and reward areas back to the controller so
 * it can build their controllers.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class QuestViewConfig
    {
        public string questGiverImagePath;
        public string questName;
        public string flavorText;
        public bool isChainQuest;
        public int chainQuestProgress;
        public int chainQuestProgressGoal;
        public string chainQuestRewardImage;
        public QuestViewController controller;
    }

    public class QuestView  : MonoBehaviour, IConfigurable<QuestViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField] private QuestListCollectionView _listCollectionView = null;
        [SerializeField] private QuestTaskCollectionView _taskCollectionView = null;
        [SerializeField] private GameObject _questRewardsContainer = null;
        [SerializeField] private Image _questGiverImage = null;
        [SerializeField] private FontController _questNameLabel = null;
        [SerializeField] private FontController _questFlavorLabel = null;

        [SerializeField] private GameObject _chainQuestHeaderContainer = null;
        [SerializeField] private GameObject _normalQuestHeaderContainer = null;
        [SerializeField] private Image _chainQuestGiverImage = null;
        [SerializeField] private FontController _chainQuestNameLabel = null;
        [SerializeField] private FontController _chainQuestFlavorLabel = null;
        [SerializeField] private Image _chainQuestRewardImage = null;
        [SerializeField] private Slider _chainQuestProgressBar = null;
        /// <summary>
        /// These template bubbles are cloned for filled, empty and current steps. The x positions
        /// of the first two mark where the first and last bubbles go.
        /// </summary>
        [SerializeField] private Image _chainQuestProgressBubbleFillFirstImage = null;
        [SerializeField] private Image _chainQuestProgressBubbleEmptyLastImage = null;
        [SerializeField] private Image _chainQuestProgressBubbleCurrentImage = null;
        [SerializeField] private GameObject _chainQuestProgressBarView = null;

        private QuestViewController _controller = null;
        /// <summary>
        /// Holds the clones made by SetupChainProgressBar, which are destroyed at the start of
        /// every Configure so that repeated refreshes do not stack bubbles.
        /// </summary>
        private List<GameObject> _bubbleImages = new List<GameObject>();

        private void Awake()
        {
            // Registers this view for show-begin events, and OnDestroy undoes it through the
            // helper added here.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(QuestViewConfig config)
        {
            _controller = config.controller;
            // This also runs for normal quests, so bubbles left from an earlier chain quest are
            // removed.
            ResetBubbleImageList();

            if (config.isChainQuest)
            {
                SetupChainQuestHeader(config);
            }
            else
            {
                SetupNormalQuestHeader(config);
            }
        }

        public void SetupChainQuestHeader(QuestViewConfig config)
        {
            _chainQuestHeaderContainer.SetActive(true);
            _normalQuestHeaderContainer.SetActive(false);
            _chainQuestGiverImage.AsyncLoadSprite(config.questGiverImagePath);

            _chainQuestNameLabel.OnReuse();
            _chainQuestNameLabel.text = config.questName;

            _chainQuestFlavorLabel.OnReuse();
            _chainQuestFlavorLabel.text = config.flavorText;

            _chainQuestRewardImage.AsyncLoadSprite(config.chainQuestRewardImage);

            SetupChainProgressBar(config.chainQuestProgress, config.chainQuestProgressGoal);
        }

        public void SetupNormalQuestHeader(QuestViewConfig config)
        {
            _chainQuestHeaderContainer.SetActive(false);
            _normalQuestHeaderContainer.SetActive(true);
            _questGiverImage.AsyncLoadSprite(config.questGiverImagePath);

            _questNameLabel.OnReuse();
            _questNameLabel.text = config.questName;

            _questFlavorLabel.OnReuse();
            _questFlavorLabel.text = config.flavorText;
        }

        public void OnViewShowBegin(GameObject view)
        {
            // These calls run on every show, and each one makes the controller build a new
            // controller for that area.
            _controller.PresentListCollectionViewController(_listCollectionView);
            _controller.PresentTaskCollectionViewController(_taskCollectionView);
            _controller.PresentRewardViewControllers(_questRewardsContainer);
        }

        private void SetupChainProgressBar(int progress, int progressGoal)
        {
            // For a goal of 5 and progress 2, the slider runs from 0 to 4 and sits at 2, the
            // current bubble.
            _chainQuestProgressBar.maxValue = progressGoal - 1;
            _chainQuestProgressBar.value = progress;

            var lastPosition = _chainQuestProgressBubbleEmptyLastImage.transform.localPosition.x;
            var firstPosition = _chainQuestProgressBubbleFillFirstImage.transform.localPosition.x;
            // Bubbles are spread evenly between the two templates: with the first at x 0, the last
            // at x 200 and a goal of 5, the step is 50 and bubbles sit at 0, 50, 100, 150 and 200.
            var progressWidth = lastPosition - firstPosition;
            var progressStep = progressWidth / (progressGoal - 1);

            for (int i = 0; i < progressGoal; i++)
            {
                GameObject bubbleImage;
                
                // Steps before progress are filled, the step equal to progress is current, and
                // later steps are empty, so progress 2 of 5 gives filled, filled, current, empty,
                // empty. A progress at or beyond the goal produces no current bubble.
                if (i < progress)
                {
                    bubbleImage = Instantiate(_chainQuestProgressBubbleFillFirstImage.gameObject);
                }
                else if (i == progress)
                {
                    bubbleImage = Instantiate(_chainQuestProgressBubbleCurrentImage.gameObject);
                }
                else
                {
                    bubbleImage = Instantiate(_chainQuestProgressBubbleEmptyLastImage.gameObject);
                }
                // Passing false keeps local values rather than the world position, so the
                // localPosition set next is relative to the bar view.
                bubbleImage.transform.SetParent(_chainQuestProgressBarView.transform, false);
                bubbleImage.transform.localPosition = (_chainQuestProgressBubbleFillFirstImage.transform.localPosition) + new Vector3((float)(progressStep * i), 0f, 0f);
                // The templates are deactivated after the first layout, so clones made later start
                // inactive and must be switched on.
                bubbleImage.SetActive(true);
                _bubbleImages.Add(bubbleImage);
            }

            // The templates are hidden so only the clones show, and their positions are still read
            // on later layouts.
            _chainQuestProgressBubbleFillFirstImage.gameObject.SetActive(false);
            _chainQuestProgressBubbleEmptyLastImage.gameObject.SetActive(false);
            _chainQuestProgressBubbleCurrentImage.gameObject.SetActive(false);
        }

        private void ResetBubbleImageList()
        {
            for (int i = 0; i < _bubbleImages.Count; i++)
            {
                Destroy(_bubbleImages[i]);
            }
            _bubbleImages.Clear();
        }
    }
}
