namespace Belsavel.UI
{
    /// <summary>Says how many controllers a ViewControllerPool holds, makes them and rebinds them to an index.</summary>
    public interface IViewControllerPoolDelegate<T> where T : IPoolableViewController
    {
        T MakePoolableViewController(int index);

        void RefreshPoolableViewController(T viewController, int index);

        int PoolCount { get; }
    }
}
