using UnityEngine;
using System;
using System.Collections.Generic;

namespace Belsavel.UI
{
    /// <summary>
    /// Manages the map featured buttons returned by the server.
    /// </summary>
    public class FeaturedButtonManager
    {
        /// <summary>
        /// Sorted after every Add, so index 0 is always the button shown. The descriptors' own
        /// ordering decides which one that is.
        /// </summary>
        List<IFeaturedButtonDescriptor> _featuredButtons;

        public FeaturedButtonManager()
        {
            _featuredButtons = new List<IFeaturedButtonDescriptor>();
        }

        /// <summary>
        /// Returns whether there is a featured button
        /// </summary>
        public bool HasFeaturedButton 
        {
            get
            {
                return _featuredButtons.Count > 0;
            }
        }

        /// <summary>
        /// Returns the name of the current button's image.
        /// </summary>
        public string CurrentButtonImageName 
        {
            get
            {
                if (HasFeaturedButton)
                {
                    return _featuredButtons[0].ButtonImageName;
                }

                // With no buttons, the image name is null, the time remaining is 0 and the action
                // does nothing.
                return null;
            }
        }

        /// <summary>
        /// Executes the current button's action.
        /// </summary>
        public void CurrentButtonAction()
        {
            if (HasFeaturedButton)
            {
                _featuredButtons[0].ButtonAction();
            }
        }

        /// <summary>
        /// Returns the time remaining for the current button's display.
        /// </summary>
        public long CurrentTimeRemaining
        {
            get
            {
                if (HasFeaturedButton)
                {
                    return _featuredButtons[0].TimeRemaining;
                }
                return 0;
            }
        }

        /// <summary>
        /// Adds a button to be tracked
        /// </summary>
        public void Add(IFeaturedButtonDescriptor buttonDescriptor)
        {
            _featuredButtons.Add(buttonDescriptor);
            // Re-sorts so the first item follows the descriptors' ordering. Remove needs no
            // re-sort, since taking an item out keeps the rest in order.
            _featuredButtons.Sort();
        }

        /// <summary>
        /// Removes a button to be tracked
        /// </summary>
        public void Remove(IFeaturedButtonDescriptor buttonDescriptor)
        {
            // Removes only the first matching entry, so a descriptor added twice stays tracked
            // once.
            _featuredButtons.Remove(buttonDescriptor);
        }
    }
}
