/*
 * Persisted app settings that name the active lease by its Name.
 */
namespace LeaseMiles.Common.Model
{
    public class Settings
    {
        public string ActiveLeaseName { get; set; }
    }
}
