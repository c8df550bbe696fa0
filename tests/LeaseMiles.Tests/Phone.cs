using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using LeaseMiles.Common.Constants;
using LeaseMiles.Common.Model;
using LeaseMiles.Host;
using Newtonsoft.Json;
using Xunit;

namespace LeaseMiles.Tests
{
    /// <summary>
    /// Runs the app on the stand-in platform, as the start command does, in a process of its own.
    /// </summary>
    internal static class Phone
    {
        public static string NewFolder() => Directory.CreateTempSubdirectory("leasemiles").FullName;

        public static Process Start(params string[] options)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(typeof(AndroidPlatform).Assembly.Location);
            foreach (var option in options)
                start.ArgumentList.Add(option);
            return Process.Start(start);
        }

        /// <summary>
        /// Types the script's lines and returns all that the app printed.
        /// </summary>
        public static string Run(string script, params string[] options)
        {
            using var process = Start(options);
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        /// <summary>
        /// The pages printed, one after the start and one after each line typed.
        /// </summary>
        public static string[] Pages(string output) => output.Substring(output.IndexOf("== ")).Split("\n== ");

        /// <summary>
        /// Reads the next page that a running app prints, up to the blank line that ends it.
        /// </summary>
        public static string ReadPage(Process process)
        {
            var page = new StringBuilder();
            for (string line = process.StandardOutput.ReadLine(); !string.IsNullOrEmpty(line); line = process.StandardOutput.ReadLine())
                page.AppendLine(line);
            return page.ToString();
        }

        /// <summary>
        /// The last page printed, with the dialog shown on it.
        /// </summary>
        public static string Last(string output) => output.Substring(output.LastIndexOf("== "));

        /// <summary>
        /// Saved data as the app leaves it: the leases and the settings that name the active one.
        /// </summary>
        public static void Save(string data, string activeLeaseName, params Lease[] leases)
        {
            var properties = new Dictionary<string, object>
            {
                [Constant.LocalDatabaseKey] = JsonConvert.SerializeObject(leases),
                [Constant.SettingsKey] = JsonConvert.SerializeObject(new Settings { ActiveLeaseName = activeLeaseName }),
            };
            File.WriteAllText(Path.Combine(data, "properties.json"), JsonConvert.SerializeObject(properties));
        }
    }
}
