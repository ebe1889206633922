/*
 * Integration tests that load users, queues, a phone book and a day of calls into the exchange's
 * tables through Pbx, log in, and check what Global's reports make of them. The tests cover the
 * per-call response report, the query filtered by Visual_Page, past days kept in the settings
 * file, the current extension's own calls, and the queue and weekday summaries. Each test starts
 * with DayOfCalls, which empties and refills those tables, so no test sees another's rows.
 * Global's report lists are static, so a test resets them before each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using global;
using WpfApplication3.global;
using Xunit;

public class CallReportTests
{
    /// <summary>
    /// Each cdr row is placed relative to this date, so the calls fall on the day the reports ask
    /// for.
    /// </summary>
    static readonly DateTime Today = DateTime.Today;

    /// <summary>
    /// Logs in as extension 10 with the reference data, the phone book and a day of calls:
    /// queue calls (answered after a missed ring, unanswered, and answered late), voicemail, a
    /// hang-up, an outgoing and an internal call.
    /// </summary>
    static void DayOfCalls(string visualPage = "")
    {
        Pbx.Connect();
        // The tables are emptied before the inserts, so runs don't pile up duplicate rows.
        Pbx.Exec("DELETE FROM asterisk.users");
        Pbx.Exec("INSERT INTO asterisk.users (extension, name, password) VALUES ('10', 'Dana', 'p10'), ('11', 'Avi', 'p11')");
        Pbx.Exec("DELETE FROM asterisk.queues_config");
        Pbx.Exec("INSERT INTO asterisk.queues_config (extension, descr) VALUES ('500', @0)", "מכירות");
        Pbx.Exec("DELETE FROM asterisk.visual_phonebook");
        Pbx.Exec("INSERT INTO asterisk.visual_phonebook (Firstname, Lastname, Phone1, private) VALUES ('Yossi', 'Mizrahi', '0521234567', 'no'), ('Rina', 'Cohen', '0502', 'no')");
        Pbx.Exec("DELETE FROM asteriskcdrdb.cdr");
        // Extension 10 is logged in, so the own-call counts below are counted from its point of
        // view.
        Pbx.LogIn("dana", "10", visualPage);
        Global.PhoneBook = PhoneRecord.ConvertFromTblToPhoneRecord(Global.df.GetPhoneBook());

        // Legs with the same letter belong to one call. Call A has a queue leg and two agent legs:
        // 10 doesn't answer, then 11 answers.
        DateTime a = Today.AddHours(10);
        Pbx.Cdr(a, "A", "0501", "500", "Queue", 90, 80, "ANSWERED", "ext-queues", "0399", cnam: "Moshe");
        Pbx.Cdr(a.AddSeconds(5), "A", "0501", "10", "Dial", 20, 0, "NO ANSWER", "from-queue", "0399");
        // The recording on the answering leg becomes the report's Recordingfile for call A.
        Pbx.Cdr(a.AddSeconds(30), "A", "0501", "11", "Dial", 60, 50, "ANSWERED", "from-queue", "0399", recording: "q-500-0501-1.wav");
        Pbx.Cdr(Today.AddHours(11), "B", "0502", "500", "Queue", 45, 45, "ANSWERED", "ext-queues", "0399");
        Pbx.Cdr(Today.AddHours(11).AddSeconds(5), "B", "0502", "10", "Dial", 15, 0, "NO ANSWER", "from-queue", "0399");
        // G is answered 100 s after entering the queue and H 200 s after, so one wait is under
        // three minutes and the other over.
        Pbx.Cdr(Today.AddHours(12), "G", "0505", "500", "Queue", 130, 130, "ANSWERED", "ext-queues", "0399");
        Pbx.Cdr(Today.AddHours(12).AddSeconds(100), "G", "0505", "11", "Dial", 35, 30, "ANSWERED", "from-queue", "0399");
        Pbx.Cdr(Today.AddHours(13), "H", "0506", "500", "Queue", 260, 260, "ANSWERED", "ext-queues", "0399");
        Pbx.Cdr(Today.AddHours(13).AddSeconds(200), "H", "0506", "10", "Dial", 65, 60, "ANSWERED", "from-queue", "0399");
        Pbx.Cdr(Today.AddHours(19), "I", "0507", "500", "Queue", 20, 20, "ANSWERED", "ext-queues", "0399");
        Pbx.Cdr(Today.AddHours(19).AddSeconds(10), "I", "0507", "10", "Dial", 10, 10, "ANSWERED", "from-queue", "0399");
        // The rows that follow are not queue calls: voicemail for 10, a hang-up, an outgoing call
        // from 10 and an internal call from 10 to 11.
        Pbx.Cdr(Today.AddHours(14), "C", "0503", "vmu10", "VoiceMail", 25, 20, "ANSWERED", "ext-local", "0399");
        Pbx.Cdr(Today.AddHours(15), "D", "0504", "s", "Hangup", 3, 0, "NO ANSWER", "app-blackhole", "0399");
        Pbx.Cdr(Today.AddHours(16), "E", "10", "0521234567", "Dial", 45, 40, "ANSWERED", outbound: "0399");
        Pbx.Cdr(Today.AddHours(17), "F", "10", "11", "Dial", 15, 12, "ANSWERED");
    }

    static List<ResponseTimeDetails> TodaysReport()
    {
        // Both lists are cleared so no earlier read's calls remain in what is returned.
        Global.response = null;
        Global.usedDateForResponce = null;
        Global.GetAllResponceForToday();
        return Global.response;
    }

    [Fact]
    public void TodaysCallsFollowTheReportRules()
    {
        DayOfCalls();
        List<ResponseTimeDetails> report = TodaysReport();
        // There are nine rows: the queue calls A, B, G, H and I, plus voicemail, the hang-up, the
        // outgoing and the internal call. Each hour holds one row, so Call(hour) finds it.
        Assert.Equal(9, report.Count);
        ResponseTimeDetails Call(int hour) => report.Single(x => x.Date.Hour == hour);

        // A queue call answered by 11 after 10 missed it: the wait is the queue time less the talk.
        ResponseTimeDetails answered = Call(10);
        // Wait 40 = 90 s in the queue − 50 s of talk. Moshe comes from the cdr's cnam and Avi from
        // the users row for 11.
        Assert.Equal(("0501", "Moshe", "11", "Avi", "10", 40, 50, "נענתה", "נכנסת"), (answered.Number, answered.SrcName, answered.Dst, answered.DstName, answered.ExtsNotAns, answered.DurationTillAns, answered.BilSec, answered.Answer, answered.InOut));
        Assert.Equal(("500", "מכירות", "q-500-0501-1.wav", "0399"), (answered.Que.Number, answered.Que.Name, answered.Recordingfile, answered.Did));

        ResponseTimeDetails unanswered = Call(11);
        // B was rung only at 10, which missed it. Dst is empty, the wait is all 45 s, and caller
        // 0502 is named Rina Cohen from the phone book.
        Assert.Equal(("לא נענתה", 45, 0, "", "10", "500", "Rina Cohen"), (unanswered.Answer, unanswered.DurationTillAns, unanswered.BilSec, unanswered.Dst, unanswered.ExtsNotAns, unanswered.Que.Number, unanswered.SrcName));

        // The voicemail destination vmu10 is shown as text with the extension 10. The wait is 25 −
        // 20 = 5, and the call has no queue name.
        Assert.Equal(("תא קולי 10", "נענתה", 5, null), (Call(14).Dst, Call(14).Answer, Call(14).DurationTillAns, Call(14).Que.Name));
        // The hang-up call shows its context as its destination.
        Assert.Equal(("app-blackhole", "לא נענתה"), (Call(15).Dst, Call(15).Answer));
        // The dialled number is named from the phone book. The wait is 45 − 40 = 5.
        Assert.Equal(("יוצאת", "0521234567", "Yossi Mizrahi", 40, 5), (Call(16).InOut, Call(16).Dst, Call(16).DstName, Call(16).BilSec, Call(16).DurationTillAns));
        Assert.Equal(("פנימית", "Avi", 12), (Call(17).InOut, Call(17).DstName, Call(17).BilSec));

        // Asking again for today reads it anew rather than adding it twice.
        Global.GetAllResponceForToday();
        Assert.Equal(9, Global.response.Count);
    }

    [Fact]
    public void ZaldarexPagesSeeOnlyLongAnsweredOrUnansweredLegs()
    {
        DayOfCalls();
        // Unrestricted, the query returns all 15 cdr rows of the day; with Zaldarex in Visual_Page
        // it returns two fewer, and the report then holds no internal call.
        Assert.Equal(15, Global.df.GetZmantguva(Today).Rows.Count);
        Global.currentPrivilege.Visual_Page = "main,Zaldarex";
        Assert.Equal(13, Global.df.GetZmantguva(Today).Rows.Count);
        Assert.DoesNotContain(TodaysReport(), x => x.InOut == "פנימית");
    }

    [Fact]
    public void PastDaysAreCachedInTheSettingsFile()
    {
        DayOfCalls();
        DateTime past = Today.AddDays(-3);
        // The apostrophe in O'Brien checks that a quote in the caller name survives being stored
        // in the settings file and read back.
        Pbx.Cdr(past.AddHours(10), "PA", "0501", "500", "Queue", 90, 80, "ANSWERED", "ext-queues", "0399", cnam: "O'Brien");
        Pbx.Cdr(past.AddHours(10).AddSeconds(5), "PA", "0501", "10", "Dial", 20, 0, "NO ANSWER", "from-queue", "0399");
        Pbx.Cdr(past.AddHours(10).AddSeconds(30), "PA", "0501", "11", "Dial", 60, 50, "ANSWERED", "from-queue", "0399", recording: "q-500-0501-2.wav");
        Pbx.Cdr(past.AddHours(16), "PE", "10", "0521234567", "Dial", 45, 40, "ANSWERED", outbound: "0399");
        Global.response = new List<ResponseTimeDetails>();
        Global.usedDateForResponce = new List<DateTime>();

        Global.updateResponce(past);
        List<ResponseTimeDetails> fromExchange = Global.response.ToList();
        // Two rows: the queue call PA, whose agent legs are folded into it, and the outgoing call
        // PE.
        Assert.Equal(2, fromExchange.Count);
        // The test checks up to 100 times, 100 ms apart (ten seconds in all), for the date to
        // reach the cache table before asserting.
        for (int i = 0; i < 100 && !Global.df.GetIsDateInCdrTable(past); i++)
            Thread.Sleep(100);
        Assert.True(Global.df.GetIsDateInCdrTable(past));

        // With the exchange's cdr emptied, the second read can only come from the cache, and it
        // must give the same calls field by field.
        Pbx.Exec("DELETE FROM asteriskcdrdb.cdr");
        Global.response.Clear();
        Global.updateResponce(past);
        Assert.Equal(Describe(fromExchange), Describe(Global.response));

        // After the cache table is dropped, the date is no longer found and selecting it returns
        // no rows.
        Global.df.DropCdrTable(false);
        Assert.False(Global.df.GetIsDateInCdrTable(past));
        Assert.Empty(Global.df.SelectFromCdrTable(past));
    }

    static IEnumerable<string> Describe(List<ResponseTimeDetails> report)
    {
        // Rows are sorted by date so list order doesn't matter. A null ExtsNotAns is compared as
        // an empty string.
        return report.OrderBy(x => x.Date).Select(x => string.Join("|", x.Number, x.ExtsNotAns ?? "", x.Src, x.SrcName, x.Dst, x.BilSec, x.DurationTillAns, x.InOut, x.Date, x.Answer, x.Que.Name, x.Que.Number, x.Did, x.Outbound_cnum, x.DstName, x.Recordingfile));
    }

    [Fact]
    public void OwnCallsOfTheCurrentExtension()
    {
        DayOfCalls();
        Global.CallsForCalender = null;
        Global.GetAllCallsForCalenderForToday();
        // Six of the day's rows belong to extension 10. The 10 o'clock row is its missed leg of
        // call A, which keeps the cdr's own disposition text.
        Assert.Equal(6, Global.CallsForCalender.Count);
        CallDetails outgoing = Global.CallsForCalender.Single(x => x.Date.Hour == 16);
        Assert.Equal(("יוצאת", "0521234567", "Yossi Mizrahi", "0399"), (outgoing.InOut, outgoing.Number, outgoing.Name, outgoing.Did));
        CallDetails incoming = Global.CallsForCalender.Single(x => x.Date.Hour == 10);
        Assert.Equal(("נכנסת", "0501", "NO ANSWER"), (incoming.InOut, incoming.Number, incoming.Answer));

        Assert.Equal(4, Global.df.GetIncamingCall(Today).Rows.Count);
        Assert.Equal(13, Global.df.GetOutZmantguva(Today).Rows.Count);
    }

    [Fact]
    public void QueueAndWeekdayReportsOfTheDay()
    {
        DayOfCalls();
        List<ResponseTimeDetails> day = TodaysReport();

        centralizedReportsss queues = centralizedReports.ConvertFromCalDitalesToResponse(day, 2, new TimeSpan(8, 0, 0), new TimeSpan(18, 0, 0));
        Assert.Equal(2, queues.Count);
        centralizedReports morning = queues[0], noon = queues[1];
        Assert.Equal(("500", 10, "10,11"), (morning.Que.Number, morning.Date.Hour, morning.Exts));
        // The wait time sorts the calls: A waited 40 s, under a minute, G 100 s, under three
        // minutes, and H 200 s, over three minutes.
        Assert.Equal((1, 0, 0, 1, 1), (morning.CalTil1Minit, morning.CalTil3Minit, morning.CalMorThen3Minit, morning.CalNotanswer, morning.SumAnswerdCall));
        // AvrageBilSec 25 is A's 50 s of talk over both calls. Duration 85 is the waits 40 + 45,
        // and 85 / 2 averages to 42 with the fraction dropped.
        Assert.Equal((50, 25, 85, 42f), (morning.SumBilSec, morning.AvrageBilSec, morning.Duration, morning.AvragedircshonTilAns));
        Assert.Equal((12, 0, 1, 1, 2, "11,10"), (noon.Date.Hour, noon.CalTil1Minit, noon.CalTil3Minit, noon.CalMorThen3Minit, noon.SumAnswerdCall, noon.Exts));

        MonthlyReportss weekday = MonthlyReportss.ConvertFromCallsToMonthlyReportsstring(day)[(int)Today.DayOfWeek];
        // With one day of calls the averages are that day's counts: B and the hang-up are the 2
        // unanswered rows, and the other 7 are answered.
        Assert.Equal((7, 2), (weekday.AvregeAns, weekday.AvregeNoAns));
    }
}
