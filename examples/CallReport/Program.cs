// Does the host's part, what the program's windows would do, and prints a day's call report.
// Usage: CallReport <exchange address> <MySQL user> <MySQL password> <app user> [yyyy-MM-dd]
using System;
using System.Collections.Generic;
using System.Linq;
using global;
using WpfApplication3.global;

static class Program
{
    static int Main(string[] args)
    {
        // The date is optional, so four arguments are the least accepted; with fewer, the usage
        // goes to standard error and the exit code is 1.
        if (args.Length < 4)
        {
            Console.Error.WriteLine("usage: CallReport <exchange address> <MySQL user> <MySQL password> <app user> [yyyy-MM-dd]");
            return 1;
        }
        Global.setConnection("1.0");

        // The exchange address and the MySQL user and password go into Global's settings objects
        // first, because the df update calls below are handed those objects.
        Global.setupDetails.Ip = args[0];
        Global.curentUsers.MySql = args[1];
        Global.curentPaswords.MySql = args[2];
        Global.df.UpdatesSetupDitales(Global.setupDetails);
        Global.df.updatePorts(Global.curentPorts);
        Global.df.updateUsers(Global.curentUsers);
        Global.df.updatePaswords(Global.curentPaswords);
        Global.df.createTimeClock();
        Global.createTables("timeclock");
        Global.createTables("asterisk");

        Global.getData();
        // First throws when no element matches, so a user without a privilege row gets one with an
        // empty Visual_Page, and the privileges are read again before the lookup.
        if (!Global.privileges.Any(x => x.User == args[3]))
        {
            Global.df.insertPrivilege(new Privilege { User = args[3], Visual_Page = "" });
            Global.getAllPrivilege();
        }
        Global.currentPrivilege = Global.privileges.First(x => x.User == args[3]);
        Global.PhoneBook = PhoneRecord.ConvertFromTblToPhoneRecord(Global.df.GetPhoneBook());

        // A fifth argument goes through DateTime.Parse in the current culture, and text it can't
        // parse throws; without it the report covers today.
        DateTime date = args.Length > 4 ? DateTime.Parse(args[4]) : DateTime.Today;
        Global.response = new List<ResponseTimeDetails>();
        Global.usedDateForResponce = new List<DateTime>();
        Global.updateResponce(date);

        Console.WriteLine("Calls of " + date.ToString("yyyy-MM-dd") + ": time, number, name, destination, answered, wait, talk");
        // Wait and talk are seconds that Actions.Convert prints as hh:mm:ss, so 3661 prints as
        // 01:01:01.
        foreach (ResponseTimeDetails call in Global.response.OrderBy(x => x.Date))
            Console.WriteLine(string.Join("  ", call.Date.ToString("HH:mm:ss"), call.Number, call.SrcName, (call.Dst + " " + call.DstName).Trim(), call.Answer, Actions.Convert(call.DurationTillAns), Actions.Convert(call.BilSec)));

        Console.WriteLine();
        Console.WriteLine("Queues by hour: queue, hour, answered, not answered, average wait, average talk");
        // 00:00 to 23:59:59 spans the whole day. The average wait is a float, and the cast to int
        // drops its fraction before Convert.
        foreach (centralizedReports queue in centralizedReports.ConvertFromCalDitalesToResponse(Global.response, 1, TimeSpan.Zero, new TimeSpan(23, 59, 59)))
            Console.WriteLine(string.Join("  ", queue.Que.Name + " (" + queue.Que.Number + ")", queue.Date.ToString("HH:00"), queue.SumAnswerdCall, queue.CalNotanswer, Actions.Convert((int)queue.AvragedircshonTilAns), Actions.Convert(queue.AvrageBilSec)));

        Console.WriteLine();
        Console.WriteLine("Weekday averages: day, answered, not answered, wait, talk");
        // Weekdays whose average answered and unanswered counts are both 0 are dropped, so with
        // one day's calls the other weekdays, which average 0 as in the tests, don't print.
        foreach (MonthlyReportss day in MonthlyReportss.ConvertFromCallsToMonthlyReportsstring(Global.response).Where(x => x.AvregeAns + x.AvregeNoAns > 0))
            Console.WriteLine(string.Join("  ", day.Day.Trim(), day.AvregeAns, day.AvregeNoAns, Actions.Convert(day.AvregeWhait), Actions.Convert(day.AvregeBillSec)));
        return 0;
    }
}
