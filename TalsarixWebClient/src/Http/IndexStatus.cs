/*
 * Four index states with implicit codes, INVALID 0 through AVAILABLE 3.
 */
namespace Talsarix.WebClient.Http
{
    public enum IndexStatus
    {
        INVALID, EMPTY, REINDEXING, AVAILABLE
    }
}
