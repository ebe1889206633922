using System;
using System.Collections.Generic;
using global;
using WpfApplication3.global;
using Xunit;

public class BasicsTests
{
    [Theory]
    [InlineData("xy", "secret", "xy/gRonXQz8UE")]
    [InlineData("xy", "pass1234", "xyW4KMS.Cdqe.")]
    [InlineData("xy;((", "", "xyw1.V0rbu5mQ")]
    public void UnixCryptMatchesCrypt3(string salt, string password, string expected)
    {
        Assert.Equal(expected, UnixCrypt.Crypt(salt, password));
    }

    [Fact]
    public void ConvertFormatsSecondsAsHoursMinutesSeconds()
    {
        Assert.Equal("00:00:05", Actions.Convert(5));
        Assert.Equal("01:01:01", Actions.Convert(3661));
        Assert.Equal("27:46:40", Actions.Convert(100000));
        Assert.Equal("00:00:00", Actions.Convert(-30));
    }

    [Fact]
    public void EncryptedStringsDecryptBack()
    {
        Assert.Equal("m+K7TN1k+ag=", Actions.EncryptString(""));
        Assert.Equal("סיסמה1", Actions.DecryptString(Actions.EncryptString("סיסמה1")));
    }

    static ResponseTimeDetails Call(DateTime date, string answer, int wait, int talk)
    {
        return new ResponseTimeDetails { Date = date, Answer = answer, DurationTillAns = wait, BilSec = talk };
    }

    [Fact]
    public void WeekdayReportAveragesOverDays()
    {
        // Two Mondays: the first with two answered calls and one not, the second with one answered.
        DateTime monday = new DateTime(2026, 12, 7, 10, 0, 0);
        var calls = new List<ResponseTimeDetails>
        {
            Call(monday, "נענתה", 10, 100),
            Call(monday.AddHours(1), "נענתה", 20, 50),
            Call(monday.AddHours(2), "לא נענתה", 30, 0),
            Call(monday.AddDays(7), "נענתה", 41, 61),
        };
        List<MonthlyReportss> report = MonthlyReportss.ConvertFromCallsToMonthlyReportsstring(calls);
        Assert.Equal(7, report.Count);
        MonthlyReportss mondays = report[(int)DayOfWeek.Monday];
        Assert.Equal(1, mondays.AvregeAns);       // (2 + 1) / 2
        Assert.Equal(0, mondays.AvregeNoAns);     // (1 + 0) / 2
        Assert.Equal(30, mondays.AvregeWhait);    // (20 + 41) / 2
        Assert.Equal(55, mondays.AvregeBillSec);  // (50 + 61) / 2
        Assert.Contains("שני", mondays.Day);
        Assert.Equal(0, report[(int)DayOfWeek.Sunday].AvregeAns);
    }
}
