namespace PrileBex.Core.Models;

using SQLite;

/// <summary>
/// A place the user saved. Id 0 (Constants.FollowMyLocationId) is the follow-my-location entry;
/// other entries use the place's own id. OrderNum is the place's position in the list.
/// </summary>
public class MyLocation
{
    public MyLocation()
    {
    }

    public MyLocation(long id, long locationId, string city, string state, string timeZone, int orderNum = 0)
    {
        Id = id;
        LocationId = locationId;
        City = city;
        State = state;
        TimeZone = timeZone;
        OrderNum = orderNum;
    }

    [PrimaryKey]
    public long Id { get; set; }

    public long LocationId { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string TimeZone { get; set; }

    public int OrderNum { get; set; }

    /// <summary>
    /// Points the entry at another place; Id and OrderNum stay.
    /// </summary>
    public void UpdateLocation(long locationId, string city, string state, string timeZone)
    {
        LocationId = locationId;
        City = city;
        State = state;
        TimeZone = timeZone;
    }

    public void ChangeOrderNum(in int orderNum)
    {
        OrderNum = orderNum;
    }
}
