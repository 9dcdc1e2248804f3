namespace Belsavel.UI
{
    /// <summary>Told by a selectable element when the player selects or deselects it.</summary>
    public delegate void ElementSelectionCallback(ISelectableElement element, bool selected);

    /// <summary>A collection element the collection's ElementSelector selects and deselects.</summary>
    public interface ISelectableElement
    {
        bool Selected { get; set; }

        ElementSelectionCallback OnElementSelected { get; set; }
    }
}
