/*
 * Contracts for a JsonPath engine: a value system that answers member and type questions on a JSON
 * object model, and callbacks that collect matches and evaluate script expressions.
 */
namespace JsonPath
{
    public interface IJsonPathValueSystem
    {
        bool HasMember(object value, string member);
        object GetMemberValue(object value, string member);
        System.Collections.IEnumerable GetMembers(object value);
        bool IsObject(object value);
        bool IsArray(object value);
        bool IsPrimitive(object value);
    }

    public delegate void JsonPathResultAccumulator(object value, string[] indicies);

    public delegate object JsonPathScriptEvaluator(string script, object value, string context);
}
