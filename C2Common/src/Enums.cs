namespace C2Common
{
    /// <summary>
    /// How much a log file records: a message is written when its level is at or below the
    /// file's level.
    /// </summary>
    public enum EnumC2LogFileLevel
    {
        ERROR = 0,
        LOG_HIGH = 1,
        Info = 2,
        Debug = 3,
        ll_Detailed = 4
    }

    public enum EnumMonths
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }

    /// <summary>
    /// A day of the month; LastDay (0) is the month's last day, whatever its number.
    /// </summary>
    public enum EnumDays
    {
        LastDay = 0,
        Day1, Day2, Day3, Day4, Day5, Day6, Day7, Day8, Day9, Day10,
        Day11, Day12, Day13, Day14, Day15, Day16, Day17, Day18, Day19, Day20,
        Day21, Day22, Day23, Day24, Day25, Day26, Day27, Day28, Day29, Day30, Day31
    }
}

namespace C2Common
{
    public delegate TResult Function<T, TResult>(T argument);
}
