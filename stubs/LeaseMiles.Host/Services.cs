// Stands in for the Android platform's services that the app resolves through DependencyService:
// the device, the store's review prompt, the app's version, the cloud store and the defaults stores.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Model;
using Newtonsoft.Json;

namespace LeaseMiles.Host
{
    public class DeviceSizeProvider : IDeviceSize
    {
        private readonly DeviceSize size;

        public DeviceSizeProvider(DeviceSize size)
        {
            this.size = size;
        }

        public DeviceSize GetDeviceSize() => size;
    }

    public class UserReview : IUserReview
    {
        private readonly TextWriter output;

        public UserReview(TextWriter output)
        {
            this.output = output;
        }

        public void AskForReview() => output.WriteLine("review: the store would ask for a review here");
    }

    public class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion => typeof(App).Assembly.GetName().Version.ToString();
    }

    /// <summary>
    /// The cloud store as a file of leases in a folder that several copies of the app may share.
    /// A change that another copy writes is delivered when the host's loop polls; this copy's own
    /// writes are not.
    /// </summary>
    public class CloudSyncProvider : ICloudSyncProvider
    {
        private readonly string file;
        private string lastSeen;
        private Action<List<Lease>> callback;

        public CloudSyncProvider(string cloudFolder)
        {
            Directory.CreateDirectory(cloudFolder);
            file = Path.Combine(cloudFolder, "leases.json");
            lastSeen = Read();
        }

        public void RegisterForCloudChanges(Action<List<Lease>> changes) => callback = changes;

        public void DeRegisterFromCloudChanges() => callback = null;

        public void UpdateCloudWithChanges(List<Lease> changes)
        {
            lastSeen = JsonConvert.SerializeObject(changes);
            // Written aside and moved in, so another copy never reads half a file.
            File.WriteAllText(file + ".tmp", lastSeen);
            File.Move(file + ".tmp", file, true);
        }

        public void Poll()
        {
            string current = Read();
            if (current == null || current == lastSeen)
                return;

            lastSeen = current;
            callback?.Invoke(JsonConvert.DeserializeObject<List<Lease>>(current));
        }

        private string Read() => File.Exists(file) ? File.ReadAllText(file) : null;
    }

    /// <summary>
    /// The platform's two defaults stores, single and group, each a JSON file in the data folder;
    /// the group store is picked until SetSingleProvider.
    /// </summary>
    public class DefaultsProvider : IDefaultsProvider<Lease>
    {
        private readonly string singleFile;
        private readonly string groupFile;
        private string pickedFile;
        private List<Lease> items = new List<Lease>();

        public DefaultsProvider(string dataFolder)
        {
            singleFile = Path.Combine(dataFolder, "defaults-single.json");
            groupFile = Path.Combine(dataFolder, "defaults-group.json");
            pickedFile = groupFile;
        }

        public void SetSingleProvider() => pickedFile = singleFile;

        public void SetGroupProvider() => pickedFile = groupFile;

        public IEnumerable<Lease> GetItems() => Read();

        public void LoadLocalDatabase() => items = Read();

        public void UpdateLocalDatabase(List<Lease> items) => this.items = new List<Lease>(items);

        public Task SaveLocalDatabase()
        {
            File.WriteAllText(pickedFile, JsonConvert.SerializeObject(items));
            return Task.CompletedTask;
        }

        private List<Lease> Read() =>
            File.Exists(pickedFile) ? JsonConvert.DeserializeObject<List<Lease>>(File.ReadAllText(pickedFile)) : new List<Lease>();
    }
}
