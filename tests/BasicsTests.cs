/*
 * Tests helpers that need no exchange: the crypt hash against known crypt(3) outputs,
 * Actions.Convert's formatting of seconds, Actions' string encryption and decryption, QuesDitale's
 * brush cycle and the weekday averages of a list of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        // Hours go past 24, since 100000 s is 27 h 46 min 40 s, and a negative count prints as
        // zero.
        Assert.Equal("00:00:00", Actions.Convert(-30));
    }

    [Fact]
    public void EncryptedStringsDecryptBack()
    {
        Assert.Equal("m+K7TN1k+ag=", Actions.EncryptString(""));
        // The Hebrew text with a digit checks that characters outside ASCII come back unchanged.
        Assert.Equal("סיסמה1", Actions.DecryptString(Actions.EncryptString("סיסמה1")));
    }

    [Fact]
    public void QueueBrushesCycleThroughTheNineColours()
    {
        // Test code can't name WPF's types, so the brushes are read through reflection.
        var queue = new QuesDitale();
        var colours = new List<object>();
        for (int i = 0; i < 10; i++)
        {
            // Ten draws give nine distinct colours and a tenth equal to the first, so the brushes
            // repeat every nine draws.
            object brush = typeof(QuesDitale).GetMethod("GetRandomBrush").Invoke(queue, null);
            colours.Add(brush.GetType().GetProperty("Color").GetValue(brush));
        }
        Assert.Equal(9, colours.Distinct().Count());
        Assert.Equal(colours[0], colours[9]);
    }

    /// <summary>
    /// Only the fields the weekday report reads are set.
    /// </summary>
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
        // The report is indexed by DayOfWeek, so entry 0 is Sunday and entry 1 is Monday.
        MonthlyReportss mondays = report[(int)DayOfWeek.Monday];
        // The averages are integers: 3 answered calls over 2 Mondays give 1, not 1.5.
        Assert.Equal(1, mondays.AvregeAns);       // (2 + 1) / 2
        Assert.Equal(0, mondays.AvregeNoAns);     // (1 + 0) / 2
        Assert.Equal(30, mondays.AvregeWhait);    // (20 + 41) / 2
        Assert.Equal(55, mondays.AvregeBillSec);  // (50 + 61) / 2
        Assert.Contains("שני", mondays.Day);
        Assert.Equal(0, report[(int)DayOfWeek.Sunday].AvregeAns);
    }
}
