/*
 * Keeps leases in memory as a list keyed by Name. After every change it persists the whole list as
 * JSON in the application properties, then hands the same list to the defaults provider to save on
 * its side. The constructor loads the stored JSON. On first run it instead seeds from the defaults
 * provider in single mode and restores group mode afterward. Adding a lease whose name already
 * exists goes through UpdateItem, which removes the old one and calls AddItem again, so that path
 * saves twice.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using LeaseMiles.Common.Constants;
using LeaseMiles.Common.Model;
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Extensions;
using static LeaseMiles.Common.Extensions.StringExtension;
using Newtonsoft.Json;

namespace LeaseMiles.Data
{
    public class LocalDataStoreProvider : IDataStoreProvider<Lease>
    {
        /// <summary>
        /// Starts with one blank lease, which is what remains when nothing is stored and the
        /// defaults provider returns no leases.
        /// </summary>
        List<Lease> leaseDatabase = new List<Lease>() { new Lease() };
        readonly IDefaultsProvider<Lease> defaultsProvider = DependencyService.Get<IDefaultsProvider<Lease>>();

        public LocalDataStoreProvider()
        {
            LoadLocalDatabase();
        }

        public bool ItemExists(string id)
        {
            return leaseDatabase.Any(x => x.Name.IsEqualTo(id));
        }

        public async Task AddItem(Lease item)
        {
            // A duplicate name is replaced rather than added, keeping names unique.
            if (leaseDatabase.Any(x => item.Name.IsEqualTo(x.Name)))
                await UpdateItem(item);
            else
                leaseDatabase.Add(item);

            await SaveLocalDatabase();
        }

        public async Task UpdateItem(Lease item)
        {
            Lease lease = leaseDatabase.FirstOrDefault(x => x.Name.IsEqualTo(item?.Name));

            if (lease != null)
                leaseDatabase.Remove(lease);

            // After the removal the name is gone, so this AddItem call appends and saves.
            await AddItem(item);
        }

        public async Task DeleteItem(string id)
        {
            leaseDatabase.RemoveAll(x => x.Name.IsEqualTo(id));

            await SaveLocalDatabase();
        }

        public Lease GetItem(string id)
        {
            return leaseDatabase.Find(x => x.Name.IsEqualTo(id));
        }

        public IEnumerable<Lease> GetItems()
        {
            // Returns leases sorted by CreationDate, oldest first.
            return leaseDatabase.OrderBy(x => x.CreationDate);
        }

        void LoadLocalDatabase()
        {
            if (Application.Current.Properties.ContainsKey(Constant.LocalDatabaseKey))
            {
                leaseDatabase = JsonConvert.DeserializeObject<List<Lease>>(Application.Current.Properties[Constant.LocalDatabaseKey] as string);
            }
            else
            {
                try
                {
                    defaultsProvider.SetSingleProvider();

                    IEnumerable<Lease> list = defaultsProvider.GetItems();
                    if (list != null && list.Any())
                    {
                        leaseDatabase = list.ToList();
                        // Blocks until the seeded list is saved, since a constructor cannot await.
                        Task.Run(() => SaveLocalDatabase()).Wait();
                    }
                }
                finally
                {
                    // Runs even if seeding throws.
                    defaultsProvider.SetGroupProvider();
                }
            }


        }

        async Task SaveLocalDatabase()
        {
            string json = JsonConvert.SerializeObject(leaseDatabase);
            if (Application.Current.Properties.ContainsKey(Constant.LocalDatabaseKey))
            {
                Application.Current.Properties[Constant.LocalDatabaseKey] = json;
            }
            else
            {
                Application.Current.Properties.Add(Constant.LocalDatabaseKey, json);
            }
            await Application.Current.SavePropertiesAsync();

            // Skipped when no defaults provider is registered.
            if (defaultsProvider != null)
            {
                defaultsProvider.UpdateLocalDatabase(leaseDatabase);
                await defaultsProvider.SaveLocalDatabase();
            }
        }

        public async Task DeleteAll()
        {
            leaseDatabase.RemoveAll(x => x != null);

            await SaveLocalDatabase();
        }
    }
}
