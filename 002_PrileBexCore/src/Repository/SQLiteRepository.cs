namespace PrileBex.Core.Repository;

using SQLite;
using System;
using System.Threading.Tasks;

/// <summary>
/// A repository on the app's SQLite connection, creating its tables on first use.
/// </summary>
public abstract class SQLiteRepository
{
    private readonly ISQLite _sqlite;
    private readonly Type[] _tables;
    private bool _tablesCreated;

    protected SQLiteRepository(ISQLite sqlite, params Type[] tables)
    {
        _sqlite = sqlite;
        _tables = tables;
    }

    protected async Task<SQLiteAsyncConnection> GetConnection()
    {
        var connection = _sqlite.Connection;
        if (!_tablesCreated)
        {
            await connection.CreateTablesAsync(CreateFlags.None, _tables).ConfigureAwait(false);
            _tablesCreated = true;
        }
        return connection;
    }
}
