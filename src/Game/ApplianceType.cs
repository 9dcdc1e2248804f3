namespace Belsavel.Game
{
    /// <summary>
    /// The kind of cooking appliance; one bit each, so an ingredient's type mask can name several.
    /// </summary>
    public enum ApplianceType
    {
        None = 0,
        Stove = 1,
        Oven = 2,
        Grill = 4,
        Fryer = 8,
        Expresso = 16,
    }
}
