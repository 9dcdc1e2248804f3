namespace Belsavel.Game
{
    /// <summary>
    /// Texts and cell delegate of a not-enough-currency dialog.
    /// </summary>
    public interface INotEnoughCurrencyDataSource
    {
        string HeaderText { get; }
        string RequiredActionText { get; }
        bool ShouldShowMultiOptionDescriptor { get; }
        INotEnoughCurrencyDelegate NotEnoughCurrencyDelegate { get; }
    }
}
