/*
 * Seven day positions, Day1 to Day7, with default values 0 to 6.
 */
namespace PrileBex.Core.Commands
{
    public enum Days
    {
        Day1,

        Day2,

        Day3,

        Day4,

        Day5,

        Day6,

        Day7
    }
}
