namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using SQLite;
using System.Threading.Tasks;

/// <summary>
/// Warnings cache in the WarningData table, one row per State.
/// </summary>
public class WarningsRepository : IWarningsRepository
{
    private readonly ISQLite _sqlite;
    private bool _tableCreated;

    public WarningsRepository(ISQLite sqlite)
    {
        _sqlite = sqlite;
    }

    public async Task<Maybe<WarningData>> GetWarnings(string state)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.FindAsync<WarningData>(state).ConfigureAwait(false)).ToMaybe();
    }

    public async Task InsertWarning(WarningData warning)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(warning).ConfigureAwait(false);
    }

    private async Task<SQLiteAsyncConnection> GetConnection()
    {
        var connection = _sqlite.Connection;
        if (!_tableCreated)
        {
            await connection.CreateTableAsync<WarningData>().ConfigureAwait(false);
            _tableCreated = true;
        }
        return connection;
    }
}
