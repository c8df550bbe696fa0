/*
 * Loads and saves the Settings object, which holds the active lease name.
 */
using LeaseMiles.Common.Model;

namespace LeaseMiles.Common.Interfaces
{
    public interface ISettings
    {
        Settings LoadSettings();

        void SaveSettingsAsync(Settings settings);
    }
}
