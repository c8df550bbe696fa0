// Stands in for the Android platform: the activity that starts the app and the system that
// hands it taps, typing and links, read here as commands from standard input.
using System;
using System.Globalization;
using System.IO;
using LeaseMiles.Common.Model;

namespace LeaseMiles.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".leasemiles");
            string cloud = null;
            var size = DeviceSize.Medium;

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": data = args[i + 1]; break;
                    case "--cloud": cloud = args[i + 1]; break;
                    case "--size": size = Enum.Parse<DeviceSize>(args[i + 1], true); break;
                    case "--locale": CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo(args[i + 1]); break;
                    default: throw new ArgumentException($"Unknown option {args[i]}");
                }
            }

            var platform = new AndroidPlatform(data, cloud ?? Path.Combine(data, "cloud"), size, Console.Out);
            platform.Start();
            platform.Print();

            string line;
            while ((line = Console.ReadLine()) != null && platform.Execute(line))
            {
                platform.Print();
            }

            platform.CancelDialogs();
        }
    }
}
