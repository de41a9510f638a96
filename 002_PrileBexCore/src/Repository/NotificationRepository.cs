namespace PrileBex.Core.Repository;

using PrileBex.Core.Extensions;
using PrileBex.Core.Models;
using System.Threading.Tasks;

/// <summary>
/// Push-alert settings in the MyNotifications table, one row per DeviceId.
/// </summary>
public class NotificationRepository : SQLiteRepository, INotificationRepository
{
    public NotificationRepository(ISQLite sqlite)
        : base(sqlite, typeof(MyNotifications))
    {
    }

    public async Task<Maybe<MyNotifications>> GetMyNotifications(string deviceId)
    {
        var connection = await GetConnection().ConfigureAwait(false);
        return (await connection.FindAsync<MyNotifications>(deviceId).ConfigureAwait(false)).ToMaybe();
    }

    public async Task UpdateMyNotifications(MyNotifications myNotifications)
    {
        // Creates the row on first save and replaces it afterwards.
        var connection = await GetConnection().ConfigureAwait(false);
        await connection.InsertOrReplaceAsync(myNotifications).ConfigureAwait(false);
    }
}
