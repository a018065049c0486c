/*
 * Pairs a view id with a parameter id; ParamDefine holds a list of these.
 */
namespace SeldeRia.Module
{
    public class ReferenceParameter
    {
        public string viewId { get; set; }
        public string parameterId { get; set; }
    }
}
