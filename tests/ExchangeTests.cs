/*
 * Tests how the program prepares the exchange databases and loads its lists. The first test saves
 * settings under version "1", drops the timeclock database and two tables, and expects the switch
 * to version "2" to rebuild them without any messages. The second expects the root grant to fail
 * with a shown message when no SSH server answers. The third fills each source table and checks
 * that one `Global.getData` call fills every matching list in `Global`.
 */
using System.Linq;
using global;
using Xunit;

public class ExchangeTests
{
    [Fact]
    public void NewVersionPreparesTheExchangeDatabases()
    {
        Pbx.FreshAppData();
        Global.setConnection("1");
        // The settings are saved while the version is still "1", so the next `setConnection` sees
        // a version change.
        Pbx.SaveExchangeSettings();
        Pbx.Exec("DROP DATABASE IF EXISTS timeclock");
        Pbx.Exec("DROP TABLE IF EXISTS asterisk.quadetro_pages");
        Pbx.Exec("DROP TABLE IF EXISTS asterisk.quadetro_campny_details");

        // `MessagesOf` collects what the code shows; an empty result means the whole upgrade ran
        // without an error message.
        Assert.Empty(Pbx.MessagesOf(() => Global.setConnection("2")));

        Assert.Equal("2", Global.df.GetCurentVersion());
        Assert.True(Global.makeRootNotLocalHost());
        Assert.NotNull(Global.df.GetUsersFortimeclock());
        Assert.NotNull(Global.df.GetinfoFortimeclock());
        Assert.NotNull(Global.df.GetComantFortimeclock());
        Assert.NotNull(Global.df.GetGroupFortimeclock(1));
        // The pages table comes back empty, while the company details table is recreated with
        // exactly one row.
        Assert.Empty(Global.df.GetPages().Rows);
        Assert.Single(Global.df.GetCampnyDitalesGlobal().Rows);
        // Running the table creation a second time must not add a second company row.
        Global.createTables("asterisk");
        Assert.Single(Global.df.GetCampnyDitalesGlobal().Rows);

        // A statement that fails is shown, not passed over.
        Global.curentPaswords.MySql = "wrong";
        Assert.Contains("Access denied", Pbx.MessagesOf(() => Global.df.createTimeClock()));
    }

    [Fact]
    public void NoSshServerMeansNoRootGrant()
    {
        Pbx.Connect();
        // Nothing listens on port 1, so the SSH connection fails; the call returns false and shows
        // its connection-failure message.
        Global.curentPorts.Ssh = "1";
        Assert.Contains("התחברות לשרת נכשלה", Pbx.MessagesOf(() => Assert.False(Global.makeRootNotLocalHost())));
    }

    [Fact]
    public void GetDataLoadsEveryList()
    {
        Pbx.Connect();
        foreach (string table in new[] { "asterisk.users", "asterisk.queues_config", "asterisk.quadetro_Filters", "asterisk.quadetro_Privilege", "timeclock.offices", "timeclock.groups", "asterisk.quadetro_pages", "asterisk.quadetro_ext_limit", "asterisk.quadetro_phonBoock_groups" })
            Pbx.Exec("DELETE FROM " + table);
        // The company row is updated, not deleted, because the list below is read from that one
        // row.
        Pbx.Exec("UPDATE asterisk.quadetro_campny_details SET NameCampny = @0", "מוקד");
        // Hebrew values go in as parameters (`@0`), so the check also covers reading non-ASCII
        // text back.
        Pbx.Exec("INSERT INTO asterisk.users (extension, name, password) VALUES ('10', @0, 'p10'), ('9', 'Avi', 'p9')", "דנה");
        Pbx.Exec("INSERT INTO asterisk.queues_config (extension, descr) VALUES ('500', @0)", "מכירות");
        Pbx.Exec("INSERT INTO asterisk.quadetro_Filters (Name, Query, kindOfFilter) VALUES (@0, 'dst=10', 2)", "שיחות 10");
        Pbx.Exec("INSERT INTO asterisk.quadetro_Privilege (user, pass, fisical_ext, IsAdmin, TimeForInCamingCall) VALUES ('dana', 'pw', '10', 1, 30)");
        Pbx.Exec("INSERT INTO timeclock.offices (officeid, officename) VALUES (7, @0)", "ירושלים");
        Pbx.Exec("INSERT INTO timeclock.groups (groupname, officeid) VALUES (@0, 7)", "תמיכה");
        Pbx.Exec("INSERT INTO asterisk.quadetro_pages (name) VALUES ('main')");
        Pbx.Exec("INSERT INTO asterisk.quadetro_ext_limit (ext, seconds, comment, ID) VALUES ('10', 600, 'month', 'S1')");
        Pbx.Exec("INSERT INTO asterisk.quadetro_phonBoock_groups (name) VALUES ('clients')");

        Global.getData();

        Assert.Equal("מוקד", Global.campnyDitalesGlobal.NameCampny);
        // Extension 9 comes before 10, which is numeric order; a plain string sort would put "10"
        // first.
        Assert.Equal(new[] { "9", "10" }, Global.users.Select(x => x.Extension));
        Assert.Equal("דנה", Global.users[1].Name);
        Assert.Equal("מכירות", Global.ques.Single().Name);
        Assert.Equal("500", Global.ques.Single().Number);
        Assert.Equal(2, Global.filterReports.Single().KindOfFilter);
        Assert.True(Global.privileges.Single().IsAdmin);
        // `CanAddGroups` was left unset by the insert and reads back as false.
        Assert.False(Global.privileges.Single().CanAddGroups);
        Assert.Equal(30, Global.privileges.Single().TimeForInCamingCall);
        Assert.Equal("10", Global.privileges.Single().PhysicalExt);
        Assert.Equal(new[] { "תמיכה" }, Global.Offices.Single().Groups);
        Assert.Equal("main", Global.pages.Single().Name);
        // The limit row has no name of its own; "דנה" comes from the users row for extension 10.
        Assert.Equal("דנה", Global.Bilings.Single().Name);
        Assert.Equal(600, Global.Bilings.Single().BilSec);
        Assert.Equal("clients", Global.groups.Single().Name);
    }
}
