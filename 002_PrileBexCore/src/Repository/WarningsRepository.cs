namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using System.Threading.Tasks;

/// <summary>
/// Warnings cache in the WarningData table, one row per State.
/// </summary>
public class WarningsRepository : SQLiteRepository, IWarningsRepository
{
    public WarningsRepository(ISQLite sqlite)
        : base(sqlite, typeof(WarningData))
    {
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
}
