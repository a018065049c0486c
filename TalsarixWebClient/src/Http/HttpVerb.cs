/*
 * The HTTP request methods, Get through Patch, numbered from 0.
 */
namespace Talsarix.WebClient.Http
{
    public enum HttpVerb
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }
 }
