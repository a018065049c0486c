/*
 * Empty class with no members, holding no data.
 */
namespace SeldeRia.Module
{
    class AugmentedDatasetInfo
    {
    }
}
