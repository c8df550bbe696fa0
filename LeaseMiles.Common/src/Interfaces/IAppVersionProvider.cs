/*
 * Exposes the running app's version as a string to shared code.
 */
namespace LeaseMiles.Common.Interfaces
{
    public interface IAppVersionProvider
    {
        string AppVersion { get; }
    }
}
