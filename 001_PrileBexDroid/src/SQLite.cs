/*
 * Gives shared code a single async SQLite connection to a database file in the personal folder,
 * created on first access.
 */
using SQLite;

using PrileBex.Core;
using System.IO;
using System;

namespace PrileBex.Droid
{
    public class SQLite : ISQLite
    {
        static readonly string DocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        readonly string _path = Path.Combine(DocumentsFolder, "PrileBexApp.db3");
        private readonly object _lock = new object();
        private SQLiteAsyncConnection _conn;

        public SQLiteAsyncConnection Connection
        {
            get
            {
                // The lock makes concurrent first reads create only one connection.
                lock (_lock)
                {
                    // In sqlite-net the true argument stores DateTime values as ticks.
                    return _conn ?? (_conn = new SQLiteAsyncConnection(_path, true));
                }
            }
        }
    }
}
