using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using global;
using Xunit;

public class MailAndRecordingTests
{
    /// <summary>
    /// A one-message SMTP server on loopback: it keeps the envelope and the message, and hangs up
    /// once the message is taken.
    /// </summary>
    static Task<(string from, List<string> to, string data)> ReceiveOneMessage(TcpListener listener)
    {
        // The reply loop runs on a worker task, so it is already waiting in `AcceptTcpClient` when
        // the test sends the mail.
        return Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                string from = null;
                var to = new List<string>();
                var data = new StringBuilder();
                // SMTP starts with the server greeting; without it the client would wait and never
                // send its first command.
                writer.WriteLine("220 localhost");
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    // The address is cut after the command and stripped of angle brackets and
                    // spaces, so `MAIL FROM:<a@b>` yields `a@b`.
                    if (line.StartsWith("MAIL FROM:"))
                        from = line.Substring(10).Trim('<', '>', ' ');
                    if (line.StartsWith("RCPT TO:"))
                        to.Add(line.Substring(8).Trim('<', '>', ' '));
                    if (line == "DATA")
                    {
                        writer.WriteLine("354 go on");
                        // Body lines are gathered up to the lone `.` that ends DATA; lines the
                        // client dot-stuffed are kept with their extra dot.
                        for (string body; (body = reader.ReadLine()) != ".";)
                            data.AppendLine(body);
                    }
                    // Every command, including EHLO, MAIL and RCPT, gets the same `250 OK`. After
                    // DATA this reply accepts the message, and the loop then ends.
                    writer.WriteLine("250 OK");
                    if (line == "DATA")
                        break;
                }
                return (from, to, data.ToString());
            }
        });
    }

    /// <summary>
    /// Logs in as dana with the company's mail settings given, and a loopback listener as the SMTP
    /// server.
    /// </summary>
    static TcpListener MailServer(string settings)
    {
        Pbx.Connect();
        Pbx.Exec("UPDATE asterisk.quadetro_campny_details SET smtpServer = '127.0.0.1', " + settings);
        Pbx.LogIn("dana", "10");
        // Port 0 lets the system choose a free port, which is then read back from `LocalEndpoint`.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Global.curentPorts.Smtp = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        return listener;
    }

    [Fact]
    public void MailGoesToTheValidAddressesOfTheList()
    {
        TcpListener listener = MailServer("NameCampny = 'Acme', neadUserPas = 0");
        Global.df.updatePorts(Global.curentPorts);
        // The port is saved and then read back into `Global.curentPorts`, so the mail is sent with
        // the stored settings.
        Global.curentPorts = ports.ConvertFromTblToPorts(Global.df.GetCurentPorts());
        var received = ReceiveOneMessage(listener);

        var attachment = new Attachment(new MemoryStream(Encoding.UTF8.GetBytes("time,number\n10:00,0501\n")), "report.csv");
        // The middle entry of the list is not an address; only the two valid ones should reach
        // RCPT TO.
        Actions.sendEmail("דוח יומי", "<b>שלום</b>", "a@example.com,not an address, b@example.com", attachment);

        Assert.True(received.Wait(10000));
        listener.Stop();
        var (from, to, data) = received.Result;
        Assert.Equal("dana@example.com", from);
        Assert.Equal(new[] { "a@example.com", "b@example.com" }, to);
        // The subject and HTML body contain Hebrew, so they are expected as base64 of their UTF-8
        // bytes in the raw message.
        Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("דוח יומי")), data);
        Assert.Contains("text/html", data);
        Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("<b>שלום</b>")), data);
        Assert.Contains("report.csv", data);
        Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("time,number\n10:00,0501\n")), data);
    }

    [Fact]
    public void ALoginGoesOnlyOverAnEncryptedConnection()
    {
        TcpListener listener = MailServer("smtpUsername = 'dana', smtpPassword = 'pw', neadUserPas = 1");
        // A server that offers STARTTLS and a login: it keeps the client's commands up to the first
        // one after EHLO, then hangs up.
        var commands = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 localhost");
                string ehlo = reader.ReadLine();
                // The three lines form one multi-line EHLO reply, and only the last uses `250 `
                // with a space.
                writer.WriteLine("250-localhost\r\n250-STARTTLS\r\n250 AUTH LOGIN PLAIN");
                return new[] { ehlo, reader.ReadLine() };
            }
        });

        // The server hangs up after the second command, so sending fails; `MessagesOf` keeps that
        // failure from ending the test.
        Pbx.MessagesOf(() => Actions.sendEmail("s", "b", "a@example.com", null));

        Assert.True(commands.Wait(10000));
        listener.Stop();
        // With a login configured, the command right after EHLO must be STARTTLS, sent before any
        // AUTH.
        Assert.Equal("STARTTLS", commands.Result[1]);
    }

    [Fact]
    public void RecordingsDownloadFromTheExchange()
    {
        string day = Path.Combine("/var/spool/asterisk/monitor", "2026/12/01");
        Directory.CreateDirectory(day);
        byte[] sound = new byte[50000];
        // A fixed seed gives the same 50000 bytes on every run, and the download is compared byte
        // for byte.
        new Random(7).NextBytes(sound);
        File.WriteAllBytes(Path.Combine(day, "q-500-0501-1.WAV"), sound);
        string target = Path.Combine(Path.GetTempPath(), "recordings-" + Guid.NewGuid().ToString("N"));

        Assert.True(Global.DownloadRecording("127.0.0.1", 2222, Pbx.SshUser, Pbx.SshPassword, "2026/12/01", "q-500-0501-1.WAV", target));
        // The file was stored as `.WAV` but is expected in the target folder as `.wav`.
        Assert.Equal(sound, File.ReadAllBytes(Path.Combine(target, "q-500-0501-1.wav")));

        // With a wrong password the download returns false and shows the server's `Permission
        // denied` message.
        Assert.Contains("Permission denied", Pbx.MessagesOf(() => Assert.False(Global.DownloadRecording("127.0.0.1", 2222, Pbx.SshUser, "wrong", "2026/12/01", "q-500-0501-1.WAV", target))));
    }
}
