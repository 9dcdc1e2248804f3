namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// A part the start runs in two steps: before the login and after it.
    /// </summary>
    public interface IInitializable
    {
        void InitializeBeforeLogin();
        void Initialize();
        string InitializeErrorMessage { get; }
        bool InitializedFailed { get; }
        bool IsInitialized { get; }
    }
}
