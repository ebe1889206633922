/*
 * Checks that the settings store starts from defaults on a first run and keeps saved values across
 * later runs. Each test points AppData at an empty temporary folder, then calls
 * Global.setConnection with a version string, which fills Global's shared fields. Values are saved
 * through Global.df and read back from those fields after another setConnection, or from df
 * queries. Because the tests share Global's static state, the assembly disables test
 * parallelisation.
 */
using System.Data;
using System.Linq;
using global;
using WpfApplication3.global;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void FirstRunCopiesTheDefaultSettings()
    {
        Pbx.FreshAppData();
        Global.setConnection("1.0");
        Assert.Equal("1.0", Global.df.GetCurentVersion());
        Assert.Equal("", Global.setupDetails.Ip);
        Assert.Equal("3306", Global.curentPorts.MySql);
        Assert.Equal("root", Global.curentUsers.Ssh);
        Assert.Equal("", Global.curentPaswords.Ssh);

        Global.df.InsertSetupDitales(new SetupDitales { Ip = "127.0.0.1", Version = "1.1" });
        Assert.Contains(Global.df.GetSetupDitales().Rows.Cast<DataRow>(), x => x["IP"].ToString() == "127.0.0.1" && x["Version"].ToString() == "1.1");
    }

    [Fact]
    public void SavedSettingsSurviveTheSameAndANewVersion()
    {
        Pbx.FreshAppData();
        Global.setConnection("1.0");
        Global.setupDetails.Ip = "127.0.0.1";
        Global.df.UpdatesSetupDitales(Global.setupDetails);
        Global.df.updatePorts(new ports { Ami = "5039", Https = "8443", MySql = "3307", Ssh = "2222", Smtp = "2525" });
        Global.df.updateUsers(new ports { Ami = "ami", Https = "web", MySql = "db", Ssh = "shell" });
        // The single quote in "a'1" checks that a password containing a quote is stored and read
        // back unchanged.
        Global.df.updatePaswords(new ports { Ami = "a'1", Https = "h2", MySql = "m3", Ssh = "s4" });
        Global.df.updateCurebetPrivilege("dana", "pw", true);

        Global.setConnection("1.0");
        Assert.Equal("127.0.0.1", Global.setupDetails.Ip);
        Assert.Equal("2525", Global.curentPorts.Smtp);
        Assert.Equal("shell", Global.curentUsers.Ssh);
        Assert.Equal("a'1", Global.curentPaswords.Ami);
        Assert.Equal("m3", Global.curentPaswords.MySql);

        Global.setupDetails.Ip = "";
        Global.df.UpdatesSetupDitales(Global.setupDetails);
        Global.setConnection("2.0");
        Assert.Equal("2.0", Global.df.GetCurentVersion());
        Assert.Equal("3307", Global.curentPorts.MySql);
        Assert.Equal("db", Global.curentUsers.MySql);
        Assert.Equal("s4", Global.curentPaswords.Ssh);
        // Reloads the login saved with updateCurebetPrivilege; its true argument shows up as
        // Select.
        Global.getCurrentPrivilege();
        Assert.Equal("dana", Global.currentPrivilege.User);
        Assert.True(Global.currentPrivilege.Select);
    }
}
