using System.Collections.Generic;
using MelbeTor.SQLiteData;

namespace MelbeTor.Services
{
    /// <summary>
    /// The app's storage calls; each opens its own DataAccess connection and closes it again.
    /// </summary>
    public class DataService
    {
        public List<T> Get<T>(bool withChildren) where T : class
        {
            // Each call opens its own connection, and the using disposes it even when the call
            // throws.
            using (var da = new DataAccess())
            {
                return da.GetList<T>(withChildren);
            }
        }

        public T First<T>(bool withChildren) where T : class
        {
            using (var da = new DataAccess())
            {
                return da.First<T>(withChildren);
            }
        }

        public T Find<T>(int pk, bool withChildren) where T : class
        {
            using (var da = new DataAccess())
            {
                return da.Find<T>(pk, withChildren);
            }
        }

        public void Insert<T>(T model)
        {
            using (var da = new DataAccess())
            {
                da.Insert(model);
            }
        }

        public void Update<T>(T model)
        {
            using (var da = new DataAccess())
            {
                da.Update(model);
            }
        }

        public void Delete<T>(T model)
        {
            using (var da = new DataAccess())
            {
                da.Delete(model);
            }
        }

        public void DeleteAll<T>() where T : class
        {
            using (var da = new DataAccess())
            {
                da.DeleteAll<T>();
            }
        }

        /// <summary>
        /// Inserts each row, replacing a stored row with the same key.
        /// </summary>
        public void Save<T>(List<T> list)
        {
            using (var da = new DataAccess())
            {
                // The whole list shares one connection. An empty list opens and closes it without
                // writing anything.
                foreach (var model in list)
                {
                    da.Save(model);
                }
            }
        }

        public void DeleteAllAndInsert<T>(T model) where T : class
        {
            using (var da = new DataAccess())
            {
                // Both steps run on the same connection; if the insert succeeds, the table holds
                // only this model.
                da.DeleteAll<T>();
                da.Insert(model);
            }
        }
    }
}
