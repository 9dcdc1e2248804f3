/// <summary>
/// A view or controller that takes its configuration in one call.
/// </summary>
public interface IConfigurable<T>
{
    void Configure(T config);
}
