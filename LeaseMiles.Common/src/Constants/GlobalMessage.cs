/*
 * Holds a single shared message key string constant, URL_RECEIVED.
 */
namespace LeaseMiles.Common.Constants
{
    public static class GlobalMessage
    {
        public const string UrlReceived = "URL_RECEIVED";
    }
}
