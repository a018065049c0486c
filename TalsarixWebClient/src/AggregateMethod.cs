/*
 * Lists the aggregate functions, each with a fixed numeric code from 0 to 6.
 */
namespace Talsarix.WebClient
{
    /// <summary>
    /// 聚合方式
    /// </summary>
    public enum AggregateMethod
    {
        SUM = 0,
        MIN = 1,
        MAX = 2,
        COUNT = 3,
        DISTINCT_COUNT = 4,
        AVG = 5,
        NULL = 6
    }
}
