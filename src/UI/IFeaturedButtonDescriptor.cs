using System;

namespace Belsavel.UI
{
    /// <summary>
    /// A featured map button (FeaturedButtonManager): its image, its action and the seconds it
    /// stays. Descriptors order themselves; the first after sorting is the one shown.
    /// </summary>
    public interface IFeaturedButtonDescriptor : IComparable<IFeaturedButtonDescriptor>
    {
        string ButtonImageName { get; }

        long TimeRemaining { get; }

        void ButtonAction();
    }
}
