/*
 * In-memory Lease store seeded with four sample leases dated relative to construction time, using
 * Name as the id. Adds, updates and deletes run their list change inside Task.Run and complete
 * once it is done, while reads run directly on the caller. GetItem matches names ignoring case,
 * but ItemExists, UpdateItem and DeleteItem need an exact match.
 */
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LeaseMiles.Common.Mocks
{
    public class MockDataStoreProvider : IDataStoreProvider<Lease>
    {
        private readonly List<Lease> leaseDatabase;

        public MockDataStoreProvider()
        {
            // Start dates fall one year, six months, two years and zero days back from today's
            // midnight; the second lease, for example, has used 12500 - 50 = 12450 miles.
            leaseDatabase = new List<Lease>
                                {
                                    new Lease
                                        {
                                            StartDate = DateTime.Now.Date.AddYears(-1),
                                            AnualMileage = 10000,
                                            Name = "Alice's Car",
                                            InitialOdometer = 10,
                                            Length = 36,
                                            PriceExtraMile = 0.25m, 
                                            CurrentMileage = 10000
                                        },
                                    new Lease
                                        {
                                            StartDate = DateTime.Now.Date.AddMonths(-6),
                                            AnualMileage = 12000,
                                            Name = "Bob's Car",
                                            InitialOdometer = 50,
                                            Length = 39,
                                            PriceExtraMile = 1.25m,
                                            CurrentMileage = 12500
                                        },
                                    new Lease
                                        {
                                            StartDate = DateTime.Now.Date.AddYears(-2),
                                            AnualMileage = 12000,
                                            Name = "Carol's Car",
                                            InitialOdometer = 50,
                                            Length = 39,
                                            PriceExtraMile = 1.25m,
                                            CurrentMileage = 3500
                                        },
                                    new Lease
                                        {
                                            StartDate = DateTime.Now.Date,
                                            AnualMileage = 12000,
                                            Name = "Dave's Car",
                                            InitialOdometer = 50,
                                            Length = 39,
                                            PriceExtraMile = 1.25m,
                                            CurrentMileage = 2500
                                        },
                                };
        }

        /// <summary>
        /// Case-sensitive exact match on Name.
        /// </summary>
        public bool ItemExists(string id)
        {
            return leaseDatabase.Any(x => x.Name == id);
        }

        public async Task AddItem(Lease item)
        {
            await Task.Run(
                () =>
                    {
                        leaseDatabase.Add(item);
                    });
        }

        public async Task UpdateItem(Lease item)
        {
            // If no lease has this name, Remove(null) removes nothing and the call just adds; with
            // duplicate names only the first is replaced, and the replacement goes to the end of
            // the list.
            leaseDatabase.Remove(leaseDatabase.FirstOrDefault(x => x.Name == item.Name));
            await AddItem(item);
        }

        public async Task DeleteItem(string id)
        {
            // Removes every lease with this exact name, not only the first.
            await Task.Run(() => leaseDatabase.RemoveAll(x => x.Name == id));
        }

        public Lease GetItem(string id)
        {
            // Returns the first case-insensitive match, or null when none exists.
            return leaseDatabase.Find(x => String.Compare(x.Name, id, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public IEnumerable<Lease> GetItems()
        {
            // The query is lazy, so it reflects list changes made before enumeration; OrderBy is
            // stable, so equal CreationDate values keep their list order.
            return leaseDatabase.OrderBy(x => x.CreationDate);
        }

        public async Task DeleteAll()
        {
            // The predicate is true for every non-null entry, so all stored leases are removed.
            await Task.Run(() => leaseDatabase.RemoveAll(x => x != null));
        }
    }
}
