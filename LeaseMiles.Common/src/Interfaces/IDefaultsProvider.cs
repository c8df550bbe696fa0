/*
 * Contract for a local item database: load it, replace its items, save it asynchronously, read
 * items and switch between group and single provider modes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LeaseMiles.Common.Interfaces
{
    public interface IDefaultsProvider<T>
    {
        void UpdateLocalDatabase(List<T> items);

        void LoadLocalDatabase();

        Task SaveLocalDatabase();

        IEnumerable<T> GetItems();

        void SetGroupProvider();

        void SetSingleProvider();
    }
}
