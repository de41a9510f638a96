/*
 * Lists two tide sections, with MainChart as 0 and Time as 1 by default.
 */
namespace PrileBex.Ui.Models;

public enum TidesScrollEnum
{
    MainChart,
    Time
}
