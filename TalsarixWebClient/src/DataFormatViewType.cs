/*
 * Three data format display kinds, numbered 0 to 2, NONE first.
 */
namespace Talsarix.WebClient
{
    /// <summary>
    /// 数据格式显示类型
    /// </summary>
    public enum DataFormatViewType
    {
        NONE = 0,
        TNUMBER = 1,
        ENUMBER = 2
    }
}
