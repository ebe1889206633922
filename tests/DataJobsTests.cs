/*
 * Tests the data-access jobs on `Global.df` against a live database. Each test first empties its
 * tables with raw SQL through `Pbx.Exec`, so no test depends on rows left by another. It then
 * writes rows, reads them back through the matching `ConvertFromTbl…` helpers, and compares many
 * fields at once as tuples. Several tests also need `Global.getData` or `Pbx.LogIn`, because the
 * readers take names, queues, filters or the current user's extension from the lists held in
 * `Global`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using global;
using WpfApplication3.global;
using Xunit;

public class DataJobsTests
{
    [Fact]
    public void PrivilegesAreAddedChangedAndDeleted()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.quadetro_Privilege");
        // The password `o'k` carries an apostrophe, so the round trip also shows the quote reaches
        // the table and comes back unchanged.
        Global.df.insertPrivilege(new Privilege { User = "dana", Pass = "o'k", Extensions = "10,11", Exten_fop2 = "10", PhysicalExt = "10", IfThereIsWhatch = true, TimeForInCamingCall = 20, QuestionnaireOrMesege = 1, CanAddGroups = true, Mail = "d@example.com", Visual_Page = "main" });
        Global.getAllPrivilege();
        Privilege dana = Global.privileges.Single();
        // `IsAdmin` was never set on insert, so it is expected to read back as false next to the
        // fields that were set.
        Assert.Equal(("o'k", "10,11", "10", true, true, false, 20, 1), (dana.Pass, dana.Extensions, dana.PhysicalExt, dana.IfThereIsWhatch, dana.CanAddGroups, dana.IsAdmin, dana.TimeForInCamingCall, dana.QuestionnaireOrMesege));

        // Four fields are flipped here, including both booleans, so the update is seen to write
        // each column rather than only some of them.
        dana.IsAdmin = true;
        dana.CanAddGroups = false;
        dana.PhysicalExt = "11";
        dana.QuestionnaireOrMesege = 2;
        Global.df.updatePrivilege(dana);
        Global.getAllPrivilege();
        dana = Global.privileges.Single();
        Assert.Equal(("11", false, true, 2), (dana.PhysicalExt, dana.CanAddGroups, dana.IsAdmin, dana.QuestionnaireOrMesege));

        // Deletion goes by `Id` only; the refreshed `Global.privileges` list must end up empty.
        Global.df.DeletePrivilege(dana.Id);
        Global.getAllPrivilege();
        Assert.Empty(Global.privileges);
    }

    [Fact]
    public void PhoneBookKeepsPrivateEntriesForTheirOwner()
    {
        // The test logs in as dana, because what the phone book returns depends on the current
        // privilege's extension.
        Pbx.LogIn("dana", "10");
        Pbx.Exec("DELETE FROM asterisk.visual_phonebook");
        Global.df.insertPhoneBook(new PhoneRecord { Firstname = "Dana", Lastname = "Levi", Phone1 = "0501", Phone2 = "", Company = "Acme", Private = "כללי", Mail = "d@example.com" });
        Global.df.insertPhoneBook(new PhoneRecord { Firstname = "Avi", Lastname = "Cohen", Phone1 = "0601", Phone2 = "", Company = "", Private = "פרטי", Mail = "" });
        // With dana at extension 10, both the public Dana row and the private Avi row she just
        // inserted are returned, so the count is 2.
        List<PhoneRecord> book = PhoneRecord.ConvertFromTblToPhoneRecord(Global.df.GetPhoneBook());
        Assert.Equal(2, book.Count);

        // A public entry read and saved again stays public.
        PhoneRecord dana = book.Single(x => x.Firstname == "Dana");
        Assert.Equal("כללי", dana.Private);
        dana.Phone2 = "0502";
        Assert.True(Global.df.UpdatePhoneRecord(dana));
        // After `Exten_fop2` moves to 11, the private Avi row is no longer returned, which is why
        // `Single` below finds only the public Dana row.
        Global.currentPrivilege.Exten_fop2 = "11";
        book = PhoneRecord.ConvertFromTblToPhoneRecord(Global.df.GetPhoneBook());
        Assert.Equal("0502", book.Single().Phone2);
        Assert.Equal("כללי", book.Single().Private);

        // The Avi row is hidden from extension 11, so an empty result only shows that the Dana row
        // is gone.
        Global.df.DeletePhoneBook(dana);
        Assert.Empty(Global.df.GetPhoneBook().Rows);
    }

    [Fact]
    public void PhoneBookGroupsAreAddedRenamedAndDeleted()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.quadetro_phonBoock_groups");
        Global.df.InsertTelephonBoockGroup(new telphonRecordGroups { Name = "לקוחות" });
        // The group reader keeps the odd name `ConvertFromTblToBlocking_numbers`; it yields the
        // single group that was just inserted.
        telphonRecordGroups group = telphonRecordGroups.ConvertFromTblToBlocking_numbers(Global.df.GetTelephonBoockGroup()).Single();
        group.Name = "ספקים";
        Global.df.UpdateTelephonBoockGroup(group);
        Assert.Equal("ספקים", telphonRecordGroups.ConvertFromTblToBlocking_numbers(Global.df.GetTelephonBoockGroup()).Single().Name);
        Global.df.DeleteTelephonBoockGroup(group);
        Assert.Empty(Global.df.GetTelephonBoockGroup().Rows);
    }

    [Fact]
    public void BlockedNumbersAreAddedEditedAndDeleted()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.quadetro_Blocking_numbers");
        // One number is added by itself and two as a list, so both insert paths feed the same
        // table.
        Global.df.addBlockingNumbers("0501");
        Global.df.addLListBlockingNumbers(new List<string> { "0502", "0503" });
        // The row id of 0501 is looked up, because `editBlockingNumbers` works by id while
        // `DeleteBlockingNumbers` works by number.
        int id = Blocking_numbers.ConvertFromTblToBlocking_numbers(Global.df.GetBlocking_numbers()).Single(x => x.Number == "0501").Id;
        Global.df.editBlockingNumbers("0504", id);
        Global.df.DeleteBlockingNumbers("0502");
        // 0501 became 0504 and 0502 was removed, which leaves 0503 and 0504; sorting makes the
        // check independent of row order.
        Assert.Equal(new[] { "0503", "0504" }, Blocking_numbers.ConvertFromTblToBlocking_numbers(Global.df.GetBlocking_numbers()).Select(x => x.Number).OrderBy(x => x));
    }

    /// <summary>
    /// Reads the extension limits, filled with names and passwords from `Global.users`, and sorts
    /// them by `Ext`. This lets indexes 0, 1 and 2 stand for extensions 10, 11 and 12.
    /// </summary>
    static List<bilingDitaales> Limits()
    {
        return bilingDitaales.ConvertFromTblToBilling(Global.df.getBilling(), Global.users).OrderBy(x => x.Ext).ToList();
    }

    [Fact]
    public void ExtensionLimitsAndTheirHistory()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.quadetro_ext_limit");
        Pbx.Exec("DELETE FROM asterisk.quadetro_ext_limit_history");
        // The users table is reset so the limits below can be joined to known names and passwords.
        Pbx.Exec("DELETE FROM asterisk.users");
        Pbx.Exec("INSERT INTO asterisk.users (extension, name, password) VALUES ('10', 'Dana', 'p10'), ('11', 'Avi', 'p11'), ('12', 'Eli', 'p12')");
        // `getData` must run after the users are inserted, so that `Global.users` holds them when
        // `Limits` joins on it.
        Global.getData();

        // The comment `o'k` again checks that an apostrophe survives the round trip.
        Global.df.insertBiling(new bilingDitaales { Ext = "10", BilSec = 600, Comment = "o'k", Limit_amount_add = 1.5f, Id = "S1", Num_card = "C1" });
        Global.df.insertBilings(new List<bilingDitaales> { new bilingDitaales { Ext = "11", BilSec = 300, Comment = "", Id = "S2" }, new bilingDitaales { Ext = "12", BilSec = 100, Comment = "", Id = "S3", Num_card = "C3" } });
        List<bilingDitaales> limits = Limits();
        Assert.Equal(new[] { "10", "11", "12" }, limits.Select(x => x.Ext));
        // Name and Password were never given to `insertBiling`; they come from the users rows. A
        // stored limit reads back with `Select` true.
        Assert.Equal(("Dana", "p10", "o'k", 1.5f, "C1", "S1", true), (limits[0].Name, limits[0].Password, limits[0].Comment, limits[0].Limit_amount_add, limits[0].Num_card, limits[0].Id, limits[0].Select));
        // No card was given for extension 11, and it reads back as an empty string rather than
        // null.
        Assert.Equal("", limits[1].Num_card);
        Assert.Null(limits[0].Date);

        limits[0].BilSec = 700;
        // Only the edit that is passed a date fills `Date`, which was null until now.
        Global.df.EditBiling(limits[0], new DateTime(2026, 12, 1, 9, 30, 0));
        limits[1].Num_card = "";
        limits[1].Id = "S22";
        // This single edit is sent with an empty card. The card was empty already, so the edit
        // does not change it.
        Global.df.EditBiling(limits[1]);
        limits = Limits();
        Assert.Equal(700, limits[0].BilSec);
        Assert.NotNull(limits[0].Date);
        Assert.Equal("S22", limits[1].Id);

        // The batch edit clears an empty card, the single edit keeps it.
        limits[0].Num_card = "";
        limits[2].BilSec = 50;
        // In the batch, limits[0] has an empty card while limits[2] keeps C3, so both branches of
        // the card handling are covered.
        Global.df.EditBilings(new List<bilingDitaales> { limits[0], limits[2] });
        limits = Limits();
        Assert.Equal(("", 50, "C3"), (limits[0].Num_card, limits[2].BilSec, limits[2].Num_card));

        Global.df.DeleteBiling(limits[0]);
        Assert.Equal(2, Limits().Count);
        // `limits` still holds the three rows read before the single delete; `Skip(1)` passes the
        // rows of extensions 11 and 12.
        Global.df.DeleteBilings(limits.Skip(1).ToList());
        Assert.Empty(Limits());

        // Only extension 10 is given, and the rest are added from `Global.users` in extension
        // order. Users added this way get `Select` false.
        List<bilingDitaales> all = bilingDitaales.addAllUsers(new List<bilingDitaales> { limits[0] }, Global.users);
        Assert.Equal(new[] { "10", "11", "12" }, all.Select(x => x.Ext));
        Assert.Equal(("Avi", false), (all[1].Name, all[1].Select));

        DateTime when = new DateTime(2026, 12, 1, 10, 15, 30);
        // The constructor takes sum, user, date and student in that order, as the assertion below
        // reads them back.
        Global.df.insertLimitHistory(new ext_limit_history(600, "dana", when, "S1"));
        ext_limit_history history = ext_limit_history.ConvertFromTblToHistory(Global.df.GetLimitHistory()).Single();
        // The time includes 30 seconds, so the comparison also checks that seconds are stored.
        Assert.Equal((600, "dana", "S1", when), (history.Sum, history.User, history.Student, history.Date));
    }

    [Fact]
    public void TimeClockEmployeesPunchesAndComments()
    {
        Pbx.Connect();
        foreach (string table in new[] { "employees", "info", "dateComant", "offices", "groups" })
            Pbx.Exec("DELETE FROM timeclock." + table);
        Pbx.Exec("INSERT INTO timeclock.offices (officeid, officename) VALUES (7, 'Jerusalem')");
        Pbx.Exec("INSERT INTO timeclock.groups (groupname, officeid) VALUES ('Support', 7), ('Sales', 7)");
        Global.getData();
        // The office is built from the offices row plus its groups, in the order the groups were
        // inserted.
        Assert.Equal(new[] { "Support", "Sales" }, Global.Offices.Single().Groups);

        var dana = new UserForTimeClock { UserName = "Dana Levi", Id = 5, Mail = "d@example.com", Office = "Jerusalem", Group = "Support", StandardHours = 8, Pasword = "secret" };
        Global.df.InsertUserForTimeClock(dana);
        UserForTimeClock read = UserForTimeClock.ConvertFromTblToUserForTimeClock(Global.df.GetUsersFortimeclock()).Single();
        Assert.Equal((5, "Jerusalem", "Support", 8, "d@example.com"), (read.Id, read.Office, read.Group, read.StandardHours, read.Mail));
        // The password column holds a fixed stored form rather than the plain text that was given.
        Assert.Equal("xy/gRonXQz8UE", Global.df.GetUsersFortimeclock().Rows[0]["employee_passwd"]);

        dana.Pasword = "pass1234";
        dana.StandardHours = 6;
        Global.df.UpdateUserForTimeClock(dana);
        dana.Pasword = "";
        // The column is read only after both updates, so the expected value covers the pair: the
        // pass1234 update, then one with an empty password.
        Global.df.UpdateUserForTimeClock(dana);
        DataRow row = Global.df.GetUsersFortimeclock().Rows[0];
        Assert.Equal("xyW4KMS.Cdqe.", row["employee_passwd"]);
        Assert.Equal(6, UserForTimeClock.ConvertFromTblToUserForTimeClock(Global.df.GetUsersFortimeclock()).Single().StandardHours);
        Global.df.DeleteUserForTimeClock(dana);
        Assert.Empty(Global.df.GetUsersFortimeclock().Rows);

        DateTime day = new DateTime(2026, 12, 1);
        Global.df.AddTimeClockInfo("Dana Levi", day.AddHours(9), "in");
        Global.df.AddTimeClockInfo("Dana Levi", day.AddHours(17), "out");
        Global.df.AddTimeClockInfo("Dana Levi", day.AddDays(1).AddHours(9), "in");
        // Given noon of the first day, the delete removes both punches of that day and leaves only
        // the next morning's.
        Global.df.DeliteTimeClockInfo("Dana Levi", day.AddHours(12));
        DataRow punch = Global.df.GetinfoFortimeclock().Rows.Cast<DataRow>().Single();
        // Both sides go through `double`, so the check does not depend on the column type of
        // `timestamp`.
        Assert.Equal(timeClockInfo.DateTimeToUnixTimestamp(day.AddDays(1).AddHours(9)), Convert.ToDouble(punch["timestamp"]));
        // Pins the conversion: 2026-12-01T00:00Z is 1796169600 seconds after 1970-01-01 UTC, plus
        // 86400 for the next day and 32400 for 09:00, gives 1796202000.
        Assert.Equal(1796202000d, timeClockInfo.DateTimeToUnixTimestamp(new DateTime(2026, 12, 2, 9, 0, 0, DateTimeKind.Utc)));

        var comment = new timeClockInfo { User = dana, Date = "2026-12-01", Comant = "sick" };
        // The first call inserts the day's comment and the second replaces it, as the single row
        // holding "vacation" shows.
        Global.df.insertOrUpdate(comment);
        comment.Comant = "vacation";
        Global.df.insertOrUpdate(comment);
        Assert.Equal("vacation", Global.df.GetComantFortimeclock().Rows.Cast<DataRow>().Single()["comant"]);
        comment.Comant = "";
        // Saving an empty comment removes the row instead of storing an empty one.
        Global.df.insertOrUpdate(comment);
        Assert.Empty(Global.df.GetComantFortimeclock().Rows);
    }

    [Fact]
    public void ReportMailingsQueueAlertsAndSavedFilters()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.quadetro_Filters");
        Pbx.Exec("DELETE FROM asterisk.queues_config");
        // Queue 500 is inserted before `getData` runs, so the control alert below can find its
        // queue name.
        Pbx.Exec("INSERT INTO asterisk.queues_config (extension, descr) VALUES ('500', 'Sales')");
        Pbx.LogIn("dana", "10");
        Pbx.Exec("DELETE FROM asterisk.quadetro_DistributingReports");
        Pbx.Exec("DELETE FROM asterisk.quadetro_ControlQues");

        Global.df.InsertFilterReport("calls of 10", "dst='10'", 1);
        FilterReport filter = FilterReport.ConvertFromTblToFilterReport(Global.df.GetFilterReport()).Single();
        Assert.Equal(("calls of 10", "dst='10'", 1), (filter.Name, filter.Query, filter.KindOfFilter));
        // Reloads the `Global` lists so the mailing read below can give its filter by name.
        Global.getData();

        Global.df.InsertDistributingReports("08:30", filter.Id, "a@example.com", 7, true);
        DistributingReports mailing = DistributingReports.ConvertFromTblDistributingReports(Global.df.GetDistributingReports()).Single();
        // The send time `08:30` comes back as a `DateTime` whose time of day is 8:30, and the last
        // send date stays null until it is set.
        Assert.Equal(("calls of 10", new TimeSpan(8, 30, 0), 7, true, (DateTime?)null), (mailing.FilterReport.Name, mailing.TimeSend.TimeOfDay, mailing.Frequency, mailing.Active, mailing.Last_date_send));
        // Arguments are time, filter id, email, mailing id, frequency and active flag.
        Global.df.updateDistributingReports("09:00", filter.Id, "b@example.com", mailing.Id, 1, false);
        Global.df.updateDistributingReportsDateSend(new DateTime(2026, 12, 1), mailing.Id);
        mailing = DistributingReports.ConvertFromTblDistributingReports(Global.df.GetDistributingReports()).Single();
        Assert.Equal(("b@example.com", 1, false, (DateTime?)new DateTime(2026, 12, 1)), (mailing.Email, mailing.Frequency, mailing.Active, mailing.Last_date_send));
        Global.df.DeliteDistributingReports(mailing.Id);
        Assert.Empty(Global.df.GetDistributingReports().Rows);
        // Each mailing keeps the items of its own filter.
        Global.df.InsertFilterReport("calls of 11", "dst='11'", 1);
        // The second filter must be in `Global.filterReports` before the loop, so each filter gets
        // a mailing.
        Global.getData();
        foreach (FilterReport saved in Global.filterReports)
        {
            // `Items` is set only on the in-memory filters and never saved. The check below can
            // pass only if each mailing is linked to these same objects by its filter id.
            saved.Items = new Dictionary<string, object> { { "dst", saved.Name } };
            Global.df.InsertDistributingReports("08:30", saved.Id, "a@example.com", 7, true);
        }
        Assert.All(DistributingReports.ConvertFromTblDistributingReports(Global.df.GetDistributingReports()), x => Assert.Equal(x.FilterReport.Name, x.FilterReport.Items["dst"]));

        // Arguments are interval, phone, queue number, start, end and mail.
        Global.df.InsertControlExtensions("00:05:00", "0501", 500, "2026-12-01 08:00", "2026-12-01 17:00", "a@example.com");
        ControlExtensions alert = ControlExtensions.ConvertFromTblControlExtensions(Global.df.GetControlExtensions()).Single();
        // The queue name comes from the queues_config row, and the start string is read back as a
        // `DateTime`.
        Assert.Equal(("Sales", new TimeSpan(0, 5, 0), "0501", new DateTime(2026, 12, 1, 8, 0, 0)), (alert.Que.Name, alert.TimeSend, alert.Phon, alert.FromTime));
        Global.df.updateControlExtensions("00:10:00", "0502", 500, alert.Id, "2026-12-01 09:00", "2026-12-01 18:00", "b@example.com");
        alert = ControlExtensions.ConvertFromTblControlExtensions(Global.df.GetControlExtensions()).Single();
        Assert.Equal((new TimeSpan(0, 10, 0), "0502", "b@example.com", new DateTime(2026, 12, 1, 18, 0, 0)), (alert.TimeSend, alert.Phon, alert.Mail, alert.ToTime));
        Global.df.DeliteControlExtensions(alert.Id);
        Assert.Empty(Global.df.GetControlExtensions().Rows);
    }

    [Fact]
    public void TemplatesAndSentMessages()
    {
        Pbx.LogIn("dana", "10");
        Pbx.Exec("DELETE FROM asterisk.quadetro_Templates");
        Global.df.InsertTemplate(new Templatee { TextTemplate = "שלום" });
        // The id is taken from the `ID` column of the only row, because `InsertTemplate` does not
        // report it.
        var template = new Templatee { Id = Convert.ToInt32(Global.df.GetTemplates().Rows[0]["ID"]), TextTemplate = "להתראות" };
        Global.df.updateTemplate(template);
        Assert.Equal("להתראות", Global.df.GetTemplates().Rows.Cast<DataRow>().Single()["TextTemplate"]);
        Global.df.DeliteTemplate(template);
        Assert.Empty(Global.df.GetTemplates().Rows);

        DateTime sent = new DateTime(2026, 12, 1, 10, 15, 30);
        // Arguments are phone, text, send time and kind.
        Global.df.InsertHistorys(new history("0501", "שלום", sent, "mes"));
        history message = history.ConvertFromTblToHistory(Global.df.GetHistory()).Single();
        // The send time includes seconds, so they must also survive storage.
        Assert.Equal(("0501", "שלום", sent, "mes"), (message.Phone, message.TextMesege, message.DateOfSend, message.MesorQu));
    }

    [Fact]
    public void CompanyDetailsAreInsertedAndUpdated()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.quadetro_campny_details");
        Global.df.InsertCampnyGlobal(new CampnyDitalesGlobal { NameCampny = "Acme", SmtpServer = "127.0.0.1", SmtpUsername = "mailer", SmtpPassword = "pw", NeadUserPas = true, NumSecon = 2 });
        CampnyDitalesGlobal company = CampnyDitalesGlobal.ConvertFromTblToCampnyDitales(Global.df.GetCampnyDitalesGlobal()).Single();
        // `NumExtOpenDoor` and `WhachAfterMe` were not set on insert, yet they read back as "250"
        // and "*72".
        Assert.Equal(("Acme", "127.0.0.1", "mailer", "pw", true, 2f, "250", "*72"), (company.NameCampny, company.SmtpServer, company.SmtpUsername, company.SmtpPassword, company.NeadUserPas, company.NumSecon, company.NumExtOpenDoor, company.WhachAfterMe));

        company.NameCampny = "Acme 2";
        company.LimitMaximumMesege = 5;
        company.Limit_amount_add = 3;
        company.UserAdministrator = "admin";
        company.NeadUserPas = false;
        Global.df.UpdateCampnyDitalesGlobal(company);
        company = CampnyDitalesGlobal.ConvertFromTblToCampnyDitales(Global.df.GetCampnyDitalesGlobal()).Single();
        Assert.Equal(("Acme 2", 5, 3f, "admin", false), (company.NameCampny, company.LimitMaximumMesege, company.Limit_amount_add, company.UserAdministrator, company.NeadUserPas));
    }

    [Fact]
    public void ExtensionsAreRenamed()
    {
        Pbx.Connect();
        Pbx.Exec("DELETE FROM asterisk.users");
        Pbx.Exec("INSERT INTO asterisk.users (extension, name, password) VALUES ('10', 'Dana', 'p10'), ('11', 'Avi', 'p11')");
        // Arguments are name, password and extension; the row of extension 10 is expected to come
        // back first.
        Global.df.UpdateExtnshion("Dana L", "n10", "10");
        Assert.Equal(("Dana L", "n10"), User.ConvertFromTblToque(Global.df.GetExtension()).Select(x => (x.Name, x.Password)).First());
        // The batch rename includes an apostrophe in `A'vi`, so the quoting of the batch path is
        // checked too.
        Global.df.UpdateExtnshions(new List<User> { new User { Extension = "10", Name = "D", Password = "x" }, new User { Extension = "11", Name = "A'vi", Password = "y" } });
        Assert.Equal(new[] { ("D", "x"), ("A'vi", "y") }, User.ConvertFromTblToque(Global.df.GetExtension()).Select(x => (x.Name, x.Password)));
    }
}
