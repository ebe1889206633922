using System;
using System.IO;
using System.Linq;
using global;
using WpfApplication3.global;
using MySql.Data.MySqlClient;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the program's AppData at a fresh folder and connects it to the exchange's stand-in that
/// stubs/pbx/start.sh runs on this machine.
/// </summary>
static class Pbx
{
    public const string MySqlUser = "pbx", MySqlPassword = "pbx-mysql", SshUser = "pbx", SshPassword = "pbx-ssh";

    public static void FreshAppData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "appdata-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
    }

    /// <summary>Saves the exchange's address and logins through the program's own calls.</summary>
    public static void SaveExchangeSettings()
    {
        Global.setupDetails.Ip = "127.0.0.1";
        Global.curentPorts.MySql = "3306";
        Global.curentPorts.Ssh = "2222";
        Global.curentUsers.MySql = MySqlUser;
        Global.curentUsers.Ssh = SshUser;
        Global.curentPaswords.MySql = MySqlPassword;
        Global.curentPaswords.Ssh = SshPassword;
        Global.df.UpdatesSetupDitales(Global.setupDetails);
        Global.df.updatePorts(Global.curentPorts);
        Global.df.updateUsers(Global.curentUsers);
        Global.df.updatePaswords(Global.curentPaswords);
    }

    /// <summary>
    /// A fresh settings file that points at the exchange, then a new version: the path that
    /// prepares the exchange's databases.
    /// </summary>
    public static void Connect()
    {
        FreshAppData();
        Global.setConnection("1");
        SaveExchangeSettings();
        Global.setConnection("2");
    }

    /// <summary>
    /// Connects, then logs in as an app user of the given extension: the current privilege, with
    /// the reference data loaded.
    /// </summary>
    public static void LogIn(string user, string extension, string visualPage = "")
    {
        Connect();
        Exec("DELETE FROM asterisk.quadetro_Privilege WHERE user = @0", user);
        Global.df.insertPrivilege(new Privilege { User = user, Pass = "pw", Exten_fop2 = extension, PhysicalExt = extension, Visual_Page = visualPage, Mail = user + "@example.com" });
        Global.getData();
        Global.currentPrivilege = Global.privileges.Single(x => x.User == user);
    }

    /// <summary>What the action shows in its message boxes (the stand-in writes them to standard error).</summary>
    public static string MessagesOf(Action action)
    {
        var error = new StringWriter();
        Console.SetError(error);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        }
        return error.ToString();
    }

    /// <summary>Runs parameterised SQL as the exchange itself would write its rows.</summary>
    public static void Exec(string sql, params object[] values)
    {
        using (var connection = new MySqlConnection("SERVER=127.0.0.1;PORT=3306;UID=" + MySqlUser + ";PASSWORD=" + MySqlPassword))
        using (var command = new MySqlCommand(sql, connection))
        {
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@" + i, values[i]);
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    /// <summary>One leg of a call, as the exchange writes it into asteriskcdrdb.cdr.</summary>
    public static void Cdr(DateTime calldate, string linkedid, string src, string dst, string lastapp, int duration, int billsec, string disposition, string dcontext = "from-internal", string did = "", string outbound = "", string cnam = "", string recording = "")
    {
        Exec("INSERT INTO asteriskcdrdb.cdr (calldate, linkedid, src, cnum, dst, lastapp, duration, billsec, disposition, dcontext, did, outbound_cnum, cnam, recordingfile, dstchannel) VALUES (@0, @1, @2, @2, @3, @4, @5, @6, @7, @8, @9, @10, @11, @12, 'SIP/1')",
            calldate, linkedid, src, dst, lastapp, duration, billsec, disposition, dcontext, did, outbound, cnam, recording);
    }
}
