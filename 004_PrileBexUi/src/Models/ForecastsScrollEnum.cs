/*
 * Lists eight forecast sections; unassigned members number 0 to 7 in declared order.
 */
namespace PrileBex.Ui.Models;

public enum ForecastsScrollEnum
{
    Time,
    Rain,
    Precis,
    SunriseSunset,
    MainChart,
    ActualTemperatureChart,
    ApparentTemperatureChart,
    WindChart
}
