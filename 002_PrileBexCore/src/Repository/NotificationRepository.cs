namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using SQLite;
using System.Threading.Tasks;

/// <summary>
/// Push-alert settings in the MyNotifications table, one row per DeviceId.
/// </summary>
public class NotificationRepository : INotificationRepository
{
    private readonly ISQLite _sqlite;
    private bool _tableCreated;

    public NotificationRepository(ISQLite sqlite)
    {
        _sqlite = sqlite;
    }

    public async Task<Maybe<MyNotifications>> GetMyNotifications(string deviceId)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.FindAsync<MyNotifications>(deviceId).ConfigureAwait(false)).ToMaybe();
    }

    public async Task UpdateMynotifications(MyNotifications myNotifications)
    {
        // Creates the row on first save and replaces it afterwards.
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(myNotifications).ConfigureAwait(false);
    }

    private async Task<SQLiteAsyncConnection> GetConnection()
    {
        var connection = _sqlite.Connection;
        if (!_tableCreated)
        {
            await connection.CreateTableAsync<MyNotifications>().ConfigureAwait(false);
            _tableCreated = true;
        }
        return connection;
    }
}
