using System;
using global;

namespace WpfApplication3.global
{
    /// <summary>
    /// A time-clock employee's comment for one day (timeclock.dateComant); Date is the text stored
    /// in dateComant.date.
    /// </summary>
    public class timeClockInfo
    {
        UserForTimeClock user;
        string date;
        string comant;
        public UserForTimeClock User { get => user; set => user = value; }
        public string Date { get => date; set => date = value; }
        public string Comant { get => comant; set => comant = value; }

        /// <summary>
        /// The Unix seconds of a local time, as the time clock's info.timestamp holds them.
        /// </summary>
        public static double DateTimeToUnixTimestamp(DateTime dateTime)
        {
            return (TimeZoneInfo.ConvertTimeToUtc(dateTime) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
