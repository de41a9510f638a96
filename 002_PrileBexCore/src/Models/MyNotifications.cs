namespace PrileBex.Core.Models;

using SQLite;

/// <summary>
/// The push-alert settings of this device, one row per DeviceId. The same object is the body of
/// the push registration sent to the server.
/// </summary>
public class MyNotifications
{
    public MyNotifications()
    {
    }

    public MyNotifications(string deviceId, string token,
        long weekdayLocationId, string weekdayCity, string weekdayState, string weekdayTimeZone,
        long weekendLocationId, string weekendCity, string weekendState, string weekendTimeZone,
        string morning, string evening, string weekdayOverview, string weekendOverview,
        bool isAndroid, bool isDevelopment)
    {
        DeviceId = deviceId;
        SetToken(token, isAndroid, isDevelopment);
        SetWeekdayLocation(weekdayLocationId, weekdayCity, weekdayState, weekdayTimeZone);
        SetWeekendLocation(weekendLocationId, weekendCity, weekendState, weekendTimeZone);
        Morning = morning;
        Evening = evening;
        WeekdayOverview = weekdayOverview;
        WeekendOverview = weekendOverview;
    }

    [PrimaryKey]
    public string DeviceId { get; set; }

    public string Token { get; set; }

    public DeviceType DeviceType { get; set; }

    public long WeekdayLocationId { get; set; }

    public string WeekdayCity { get; set; }

    public string WeekdayState { get; set; }

    public string WeekdayTimeZone { get; set; }

    public long WeekendLocationId { get; set; }

    public string WeekendCity { get; set; }

    public string WeekendState { get; set; }

    public string WeekendTimeZone { get; set; }

    public string Morning { get; set; }

    public string Evening { get; set; }

    public string WeekdayOverview { get; set; }

    public string WeekendOverview { get; set; }

    /// <summary>
    /// Android builds register as GoogleAndroid; iOS builds as AppleiOSDev or AppleiOSProd.
    /// </summary>
    public void SetToken(string token, bool isAndroid, bool isDevelopment)
    {
        Token = token;
        DeviceType = isAndroid ? DeviceType.GoogleAndroid : isDevelopment ? DeviceType.AppleiOSDev : DeviceType.AppleiOSProd;
    }

    // Each setter below returns false when nothing changed, so the caller saves and sends nothing.

    public bool SetWeekdayLocation(long locationId, string city, string state, string timeZone)
    {
        if (WeekdayLocationId == locationId && WeekdayCity == city && WeekdayState == state && WeekdayTimeZone == timeZone)
            return false;
        WeekdayLocationId = locationId;
        WeekdayCity = city;
        WeekdayState = state;
        WeekdayTimeZone = timeZone;
        return true;
    }

    public bool SetWeekendLocation(long locationId, string city, string state, string timeZone)
    {
        if (WeekendLocationId == locationId && WeekendCity == city && WeekendState == state && WeekendTimeZone == timeZone)
            return false;
        WeekendLocationId = locationId;
        WeekendCity = city;
        WeekendState = state;
        WeekendTimeZone = timeZone;
        return true;
    }

    public bool SetMorning(string morning)
    {
        if (Morning == morning)
            return false;
        Morning = morning;
        return true;
    }

    public bool SetEvening(string evening)
    {
        if (Evening == evening)
            return false;
        Evening = evening;
        return true;
    }

    public bool SetWeekdayOverview(string weekdayOverview)
    {
        if (WeekdayOverview == weekdayOverview)
            return false;
        WeekdayOverview = weekdayOverview;
        return true;
    }

    public bool SetWeekendOverview(string weekendOverview)
    {
        if (WeekendOverview == weekendOverview)
            return false;
        WeekendOverview = weekendOverview;
        return true;
    }
}
