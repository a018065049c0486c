/*
 * Common entry point for loaders, each returning its result as object.
 */
namespace Talsarix.ExtensionWrapper.Loader
{
    public interface ILoader
    {
        object Load(params object[] objs);
    }
}
