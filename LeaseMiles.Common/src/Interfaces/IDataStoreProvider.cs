/*
 * Generic item store keyed by a string id, where adds, updates and deletes return Tasks while
 * existence checks and reads return synchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LeaseMiles.Common.Interfaces
{
    public interface IDataStoreProvider<T>
    {
        bool ItemExists(string id);
        Task AddItem(T item);
        Task UpdateItem(T item);
        Task DeleteItem(string id);
        T GetItem(string id);
        IEnumerable<T> GetItems();
        Task DeleteAll();
    }
}
