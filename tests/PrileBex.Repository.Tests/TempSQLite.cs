using System;
using System.IO;
using PrileBex.Core;
using SQLite;

namespace PrileBex.Repository.Tests;

/// <summary>
/// Test ISQLite: one connection to a database file in a fresh temporary folder, removed on Dispose.
/// </summary>
sealed class TempSQLite : ISQLite, IDisposable
{
    readonly string _folder = Directory.CreateTempSubdirectory("prilebex-").FullName;
    SQLiteAsyncConnection _conn;

    public SQLiteAsyncConnection Connection => _conn ??= new SQLiteAsyncConnection(Path.Combine(_folder, "PrileBexApp.db3"), true);

    public void Dispose()
    {
        _conn?.CloseAsync().Wait();
        Directory.Delete(_folder, true);
    }
}
