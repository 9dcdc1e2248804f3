namespace Belsavel.Game
{
    /// <summary>
    /// Slides the shop out of the way while an item is moved on the board and back when it is done.
    /// </summary>
    public class ShopViewAnimatorEditHideDelegate : AnimatorShowHideDelegate
    {
        /// <summary>
        /// Animator trigger names; they must match the parameters of the shop's controller.
        /// </summary>
        public string EditParameter = "Edit";
        public string IdleParameter = "Idle";

        private bool _isInEditState;

        public void BeginViewEdit()
        {
            _isInEditState = true;
            Adapter.SetTrigger(EditParameter);
        }

        public void BeginViewIdle()
        {
            _isInEditState = false;
            Adapter.SetTrigger(IdleParameter);
        }

        public bool IsInEditState()
        {
            return _isInEditState;
        }
    }
}
