/*
 * Declares reading notification settings by device id, as a Maybe, and updating them.
 */
namespace PrileBex.Core.Repository;

using PrileBex.Core.Models;
using System.Threading.Tasks;

public interface INotificationRepository
{
    Task<Maybe<MyNotifications>> GetMyNotifications(string deviceId);

    Task UpdateMyNotifications(MyNotifications myNotifications);
}
