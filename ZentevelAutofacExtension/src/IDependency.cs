namespace Zentevel.DependencyInterface
{
    /// <summary>
    /// Marker of the types that RegisterDependencyModule registers against their interfaces, one
    /// instance per lifetime scope.
    /// </summary>
    public interface IDependency
    {
    }
}
