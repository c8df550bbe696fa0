/*
 * Loads and saves one Settings object as JSON in the application properties under the settings
 * key.
 */
using System;
using Xamarin.Forms;
using LeaseMiles.Common.Constants;
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Model;
using Newtonsoft.Json;

namespace LeaseMiles.Data
{
    public class LocalSettingsProvider : ISettings
    {
        public Settings LoadSettings()
        {
            if (Application.Current.Properties.ContainsKey(Constant.SettingsKey))
            {
                return JsonConvert.DeserializeObject<Settings>(Application.Current.Properties[Constant.SettingsKey] as string);
            }

            // With nothing saved yet, a fresh Settings holds its defaults.
            return new Settings();
        }

        /// <summary>
        /// Being async void, it returns to the caller at its first await, so the write to storage
        /// finishes later and cannot be awaited.
        /// </summary>
        public async void SaveSettingsAsync(Settings settings)
        {
            string json = JsonConvert.SerializeObject(settings);

            if (Application.Current.Properties.ContainsKey(Constant.SettingsKey))
            {
                Application.Current.Properties[Constant.SettingsKey] = json;
            }
            else
            {
                Application.Current.Properties.Add(Constant.SettingsKey, json);
            }
            await Application.Current.SavePropertiesAsync();
        }
    }
}
