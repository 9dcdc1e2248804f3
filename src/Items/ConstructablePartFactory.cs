namespace Belsavel.Items
{
    /// <summary>Makes the parts of a recipe: a number of an item, counted from storage.</summary>
    public class ConstructablePartFactory
    {
        private static readonly ConstructablePartFactory s_factory = new ConstructablePartFactory();

        public static ConstructablePartFactory GetFactory()
        {
            return s_factory;
        }

        public ConstructablePart MakeConstructablePart(int itemId, int quantity)
        {
            return new ConstructablePart(itemId, quantity, 0);
        }
    }
}
