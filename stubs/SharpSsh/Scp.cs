// Stand-in for Tamir.SharpSsh's Scp, which no package registry serves: the members that
// Global.DownloadRecording calls, handed on to SSH.NET's ScpClient.
using System;
using System.IO;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class Scp : IDisposable
    {
        private readonly string host;
        private readonly string user;
        private readonly string password;
        private ScpClient client;

        public Scp(string host, string user, string password)
        {
            this.host = host;
            this.user = user;
            this.password = password;
        }

        public void Connect(int port)
        {
            client = new ScpClient(host, port, user, password);
            client.Connect();
        }

        public void Get(string fromFilePath, string toFilePath)
        {
            client.Download(fromFilePath, new FileInfo(toFilePath));
        }

        public void Close()
        {
            client.Disconnect();
        }

        public void Dispose()
        {
            if (client != null)
                client.Dispose();
        }
    }
}
