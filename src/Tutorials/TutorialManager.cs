using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.Tutorials
{
    /// <summary>
    /// Runs the tutorial steps of the game data one after the other: a step starts its actions,
    /// runs for its duration, then ends them. A finished step is kept in the player's unlocked
    /// keys ("TUTORIAL:&lt;id&gt;"), so the player is in the tutorial while a step is left.
    /// </summary>
    public class TutorialManager : Singleton<TutorialManager>
    {
        private const string kStepKeyFormat = "TUTORIAL:{0}";

        private TutorialStepMessage _step;
        private readonly List<TutorialAction> _actions = new List<TutorialAction>();
        private float _stepEndTime;
        private TutorialList _data;
        private int _dataVersion = -1;

        public bool IsUserInTutorial()
        {
            return _step != null || NextStep() != null;
        }

        void Update()
        {
            if (_step != null && Time.time >= _stepEndTime)
            {
                EndStep();
            }
            if (_step == null)
            {
                StartStep(NextStep());
            }
        }

        private TutorialStepMessage NextStep()
        {
            if (_dataVersion != GameContextController.Version(TutorialList.kContextKey))
            {
                _dataVersion = GameContextController.Version(TutorialList.kContextKey);
                _data = GameContextController.Load<TutorialList>(TutorialList.kContextKey) ?? new TutorialList();
            }
            return Array.Find(_data.steps, step => !UserInfo.Instance.HasUnlockedItem(string.Format(kStepKeyFormat, step.id)));
        }

        private void StartStep(TutorialStepMessage step)
        {
            if (step == null)
            {
                return;
            }
            _step = step;
            _stepEndTime = Time.time + step.duration;
            foreach (string actionName in step.actions)
            {
                TutorialAction action = (TutorialAction)Activator.CreateInstance(Type.GetType(actionName, true));
                _actions.Add(action);
                action.OnActionStarted();
            }
        }

        private void EndStep()
        {
            foreach (TutorialAction action in _actions)
            {
                action.OnActionEnded();
            }
            _actions.Clear();
            UserInfo.Instance.UnlockItem(string.Format(kStepKeyFormat, _step.id));
            _step = null;
        }
    }
}
