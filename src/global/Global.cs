/*
 * Keeps application-wide state in static fields, loaded from a local Access database (db.mdb) that
 * sits in a hidden folder under the user's roaming AppData. setConnection must run first because
 * it creates df, which every other method uses; getData then fills the cached lists. When the
 * stored version differs from the running one, setConnection saves ports, passwords, users and
 * privilege credentials, replaces db.mdb with the copy shipped beside the executable, and writes
 * the saved values back. If a server IP is set, it then prepares the server over SSH and runs
 * table-creation scripts. The response-time and calendar methods cache results per day and record
 * which days have been loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfApplication3.@global;
using Renci.SshNet;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Data;


namespace global
{
    /// <summary>
    /// Global singleton class
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Null until setConnection assigns it, so every other method here must be called after
        /// setConnection.
        /// </summary>
        public static DatabaseFunctions df;

        public static CampnyDitalesGlobal campnyDitalesGlobal = new CampnyDitalesGlobal();
        public static List<User> users;
        public static List<Que> ques;
        public static List<FilterReport> filterReports;
        public static List<DistributingReports> distributingReports;
        public static List<ResponseTimeDetails> response;
        /// <summary>
        /// Days already added to response; GetAllResponceForToday searches it to find the most
        /// recent earlier day to reload.
        /// </summary>
        public static List<DateTime> usedDateForResponce;
        public static List<DateTime> usedDateForCalender;
        public static List<ControlExtensions> controlExtensions;
        public static List<Privilege> privileges;
        public static Privilege currentPrivilege;
        /// <summary>
        /// Stays null until GetAllCallsForCalenderForToday creates it; updateCallsForCalender calls
        /// AddRange on it, so it must exist first.
        /// </summary>
        public static List<CallDetails> CallsForCalender = null;
        public static List<office> Offices = null;
        public static List<PhoneRecord> PhoneBook = new List<PhoneRecord>();
        public static List<history> historys = new List<history>();
        public static List<Templatee> Templates = new List<Templatee>();
        public static SplashScreen splesh;
        public static List<Pages> pages;
        public static List<bilingDitaales> Bilings;
        public static List<telphonRecordGroups> groups;
        /// <summary>
        /// Three ports objects read from separate tables; makeRootNotLocalHost takes the Ssh value
        /// of each as the SSH port, user name and password.
        /// </summary>
        public static ports curentPorts;
        public static ports curentPaswords;
        public static ports curentUsers;
        public static SetupDitales setupDetails = new SetupDitales();

        /// <summary>
        /// Replaces each cached list with a fresh read through df. First() throws if the company
        /// details table is empty. Bilings is built after users because its conversion takes the
        /// users list.
        /// </summary>
        public static void getData()
        {
            campnyDitalesGlobal = CampnyDitalesGlobal.ConvertFromTblToCampnyDitales(df.GetCampnyDitalesGlobal()).First();
            users = User.ConvertFromTblToque(df.GetExtension());
            ques = Que.ConvertFromTblToque(df.Getques());
            filterReports = FilterReport.ConvertFromTblToFilterReport(df.GetFilterReport());
            privileges = Privilege.ConvertFromTblToPrivlage(df.GetPrivilege());
            Offices = office.ConvertFromTblToOffice(df.GetOficcesFortimeclock());
            pages = Pages.ConvertFromTblToPages(df.GetPages());
            Bilings = bilingDitaales.ConvertFromTblToBilling(df.getBilling(), users);
            groups = telphonRecordGroups.ConvertFromTblToBlocking_numbers(df.GetTelephonBoockGroup());
        }

        /// <summary>
        /// Three paths: no AppData folder means a first run, so the database is copied in and the
        /// current version is stamped into its setup row. An existing folder with a different
        /// stored version triggers an upgrade that keeps the settings. A matching version only
        /// reloads the settings.
        /// </summary>
        public static void setConnection(string curenVersion)
        {
            String folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles";
            if (!Directory.Exists(folderPath))
            {
                copyFiles();
                df = new DatabaseFunctions(folderPath + "\\db.mdb");
                setupDetails = SetupDitales.ConvertFromTblToCampnyDitales(df.GetSetupDitales()).FirstOrDefault();
                setupDetails.Version = curenVersion;
                curentPorts = ports.ConvertFromTblToPorts(df.GetCurentPorts());
                curentPaswords = ports.ConvertFromTblToPassWord(df.GetCurentPaswords());
                curentUsers = ports.ConvertFromTblToUsers(df.GetCurentUsers());
                df.UpdatesSetupDitales(setupDetails);
            }
            else
            {
                // The folder can exist without the file, so the bundled database is copied in
                // before df opens it.
                if (!File.Exists(folderPath + "\\db.mdb"))
                {
                    File.Copy(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "db.mdb"), folderPath + "\\db.mdb", true);
                }

                df = new DatabaseFunctions(folderPath + "\\db.mdb");

                if (df.GetCurentVersion() != curenVersion)
                {
                    setupDetails = SetupDitales.ConvertFromTblToCampnyDitales(df.GetSetupDitales()).FirstOrDefault();
                    currentPrivilege = Privilege.ConvertFromTblToCurentPrivlageFirstTime(df.GetCurrentPrivilege());
                    // A failure while reading these three settings is ignored and leaves any
                    // unread field at its previous value (null at startup). The write-back below
                    // runs only if curentPorts is set.
                    try
                    {
                        curentPorts = ports.ConvertFromTblToPorts(df.GetCurentPorts());
                        curentPaswords = ports.ConvertFromTblToPassWord(df.GetCurentPaswords());
                        curentUsers = ports.ConvertFromTblToUsers(df.GetCurentUsers());
                    }
                    catch (Exception)
                    {
                    }
                    // Overwrites the old database with the shipped one, so from here until the
                    // updates below, the values read above are the only copy of the user's
                    // settings.
                    copyFiles();
                    setupDetails.Version = curenVersion;
                    if (curentPorts != null)
                    {
                        df.updatePorts(curentPorts);
                        df.updatePaswords(curentPaswords);
                        df.updateUsers(curentUsers);

                    }
                    // currentPrivilege was read before the copy; this writes its user, password
                    // and select values into the new database.
                    df.updateCurebetPrivilege(currentPrivilege.User, currentPrivilege.Pass, currentPrivilege.Select);
                    df.UpdatesSetupDitales(setupDetails);
                    // Reads the settings back after writing them, so the cached objects match what
                    // the new database now holds.
                    setupDetails = SetupDitales.ConvertFromTblToCampnyDitales(df.GetSetupDitales()).FirstOrDefault();
                    curentPorts = ports.ConvertFromTblToPorts(df.GetCurentPorts());
                    curentPaswords = ports.ConvertFromTblToPassWord(df.GetCurentPaswords());
                    curentUsers = ports.ConvertFromTblToUsers(df.GetCurentUsers());
                    // Only with a server address configured: first the SSH grant, then
                    // df.createTimeClock, then the two scripts build the timeclock and asterisk
                    // tables.
                    if (setupDetails.Ip != "")
                    {
                        makeRootNotLocalHost();
                        df.createTimeClock();
                        createTables("timeclock");
                        createTables("asterisk");
                    }
                }
                else
                {
                    setupDetails = SetupDitales.ConvertFromTblToCampnyDitales(df.GetSetupDitales()).FirstOrDefault();
                    curentPorts = ports.ConvertFromTblToPorts(df.GetCurentPorts());
                    curentPaswords = ports.ConvertFromTblToPassWord(df.GetCurentPaswords());
                    curentUsers = ports.ConvertFromTblToUsers(df.GetCurentUsers());
                }
            }

        }
        /// <summary>
        /// Connects by SSH using the three Ssh settings and runs a mysql GRANT that gives 'root'
        /// all privileges from any host ('%'). It returns true once the command is issued; the
        /// command's result is not checked. A failed connection shows a Hebrew message with the
        /// exception text and returns false. Int32.Parse and the client constructor run outside the
        /// try, so a non-numeric port throws to the caller.
        /// </summary>
        public static bool makeRootNotLocalHost()
        {
            string host = setupDetails.Ip;
            string port = curentPorts.Ssh;
            string user = curentUsers.Ssh;
            string password = curentPaswords.Ssh;

            using (SshClient sshclient = new SshClient(host, Int32.Parse(port), user, password))
            {
                try
                {
                    sshclient.Connect();
                    sshclient.RunCommand("mysql  '-p<MYSQL_ROOT_PASSWORD>'  -e \"GRANT ALL PRIVILEGES ON * . * TO  'root'@'%' WITH GRANT OPTION\"");
                    return true;

                }
                catch (Exception ex)
                {
                    MessageBox.Show("התחברות לשרת נכשלה. \n" + ex.Message);
                    return false;
                }

            }
        }

        // יוצר את הדטה בייס בתקיה הנסתרת db.mdb 
        public static void copyFiles()
        {

            string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles";
            // Create folder if not exist
            var di = Directory.CreateDirectory(folderPath);
            // Set after the call because CreateDirectory also returns a folder that already
            // exists. The copy below passes overwrite true, so any existing db.mdb is replaced.
            di.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
            File.Copy(Path.Combine(appPath, "db.mdb"), folderPath + "\\db.mdb", true);
        }

        // on first time create all tables needs
        public static void createTables(string datebaseName)
        {
            // "timeclock" selects the time-clock script; any other name selects the asterisk
            // script.
            string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (datebaseName == "timeclock")
            {
                appPath = Path.Combine(appPath, "Items", "CreateTableTimeClock.txt");
            }
            else
            {
                appPath = Path.Combine(appPath, "Items", "CreateTablesAsterisk.txt");
            }
            using (StreamReader reader = new StreamReader(appPath))
            {
                string line;
                List<string> comendsInLines = new List<string>();
                while ((line = reader.ReadLine()) != null)
                {
                    comendsInLines.Add(line);
                }
                // Splits the script into statements. Lines are joined with a leading space until a
                // line containing ';', whose text before the first ';' ends the current statement
                // and starts a new empty one. For example, "CREATE TABLE t (" followed by "id
                // INT);" gives " CREATE TABLE t ( id INT)". Any text after the ';' on that line is
                // dropped.
                List<string> allSqlComands = new List<string>();
                allSqlComands.Add("");
                int lines = 0;
                foreach (string aLineOfSqlCoomend in comendsInLines)
                {
                    if (!aLineOfSqlCoomend.Contains(";"))
                    {
                        allSqlComands[lines] = allSqlComands[lines] + " " + aLineOfSqlCoomend;
                    }
                    else
                    {
                        allSqlComands[lines] = allSqlComands[lines] + " " + aLineOfSqlCoomend.Substring(0, aLineOfSqlCoomend.IndexOf(';'));
                        lines++;
                        allSqlComands.Add("");
                    }
                }
                // What follows the last ';' is empty, and an empty statement would show an error.
                foreach (string sql in allSqlComands.Where(x => x.Trim().Length > 0))
                {
                    // Each statement runs on its own and its exceptions are swallowed, so one
                    // failing statement does not stop the rest.
                    try
                    {
                        if (datebaseName == "timeclock")
                        {
                            df.globalComandsSimeclock(sql);
                        }
                        else
                        {
                            df.globalComandsAsterisk(sql);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Brings responce rate values from database
        /// Inserts values to the obsrvable list of respose time
        /// </summary>
        /// <param name="date">From wich date to bring the values</param>
        public static void updateResponce(DateTime date)
        {
            // The day is recorded before loading, even if loading then fails. A past day is first
            // looked up in the local cdr table. Only if that returns nothing is it fetched with
            // GetZmantguva, converted using ques, and written to the cdr table on a background
            // thread. Today is always fetched through GetZmantguva and never written to the cdr
            // table.
            usedDateForResponce.Add(date);
            List<ResponseTimeDetails> OldCal = null;
            if (date.Date != DateTime.Now.Date)
            {
                OldCal = df.SelectFromCdrTable(date);
                if (OldCal.Count > 0)
                {
                    response.AddRange(OldCal);
                }
                else
                {
                    DataTable dt = df.GetZmantguva(date);

                    if (dt != null)
                    {
                        List<CallDetails> callDetails = CallDetails.ConvertFromTblToCall(dt);
                        List<ResponseTimeDetails> responseList =
                       ResponseTimeDetails.ConvertFromCallDetailsToResponse(callDetails, ques);
                        response.AddRange(responseList);
                        if (date.Date != DateTime.Now.Date && responseList.Count > 0)
                        {
                            // threadDf is a separate DatabaseFunctions on the same file, so the
                            // background insert does not use df, and accessDbMutex serializes
                            // these inserts. The method returns without waiting for the thread to
                            // finish.
                            df.CreateCdrTable();
                            DatabaseFunctions threadDf = new DatabaseFunctions(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles\\db.mdb");
                            Thread insertCdrTableThread = new Thread(() =>
                            {
                                lock (accessDbMutex)
                                {
                                    threadDf.InsertIntoCdrTable(responseList);
                                }
                            });
                            insertCdrTableThread.Start();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Error. Datatable is empty");
                    }
                }

            }
            else
            {
                DataTable dt = df.GetZmantguva(date);
                if (dt != null)
                {
                    List<CallDetails> callDetails = CallDetails.ConvertFromTblToCall(dt);
                    List<ResponseTimeDetails> responses = ResponseTimeDetails.ConvertFromCallDetailsToResponse(
                      callDetails, ques);
                    response.AddRange(responses);

                }
                else
                {
                    MessageBox.Show("Error. Datatable is empty");
                }
            }
        }
        /// <summary>
        /// Brings all the responce times for today
        /// </summary>
        public static void GetAllResponceForToday()
        {
            // Today's entries are always removed and reloaded. If today was not yet in
            // usedDateForResponce, the most recent earlier loaded day is also removed and
            // reloaded. That reload goes through updateResponce's past-day path, so it reads the
            // cdr table first.
            DateTime now = DateTime.Now;
            if (response != null)
            {
                if (usedDateForResponce == null)
                {
                    usedDateForResponce = new List<DateTime>();
                }
                response.RemoveAll(x => x.Date.Date == now.Date);
                if (usedDateForResponce.Where(x => x.Date == now.Date).Count() >= 1)
                {
                    usedDateForResponce.RemoveAll(x => x.Date == now.Date);
                    updateResponce(now);
                }
                else
                {
                    updateResponce(now);
                    int i = -1;
                    // Steps back one day at a time. For example, if the only earlier loaded day is
                    // three days ago, i ends at -3 and that day is refreshed. The search starts at
                    // yesterday because today was just added.
                    while (usedDateForResponce.Where(x => x.Date == now.AddDays(i).Date).Count() == 0)
                    {
                        i--;
                    }
                    response.RemoveAll(x => x.Date.Date == now.AddDays(i).Date);
                    usedDateForResponce.RemoveAll(x => x.Date == now.AddDays(i).Date);
                    updateResponce(now.AddDays(i).Date);

                }

            }
            else
            {
                // First call: creates both lists and loads only today.
                response = new List<ResponseTimeDetails>();
                if (usedDateForResponce == null)
                {
                    usedDateForResponce = new List<DateTime>();
                }
                updateResponce(now);
            }
        }
        /// <summary>
        /// Brings all the privilege
        /// </summary>
        public static void getAllPrivilege()
        {
            privileges = Privilege.ConvertFromTblToPrivlage(df.GetPrivilege());
        }
        /// <summary>
        /// Brings the privilege that current asterisk user uses 
        /// </summary>
        public static void getCurrentPrivilege()
        {
            currentPrivilege = Privilege.ConvertFromTblToCurentPrivlageFirstTime(df.GetCurrentPrivilege());
        }

        /// <summary>
        /// Brings call details for appointment calender
        /// Inserts values to the obsrvable list of CallsForCalender
        /// </summary>
        /// <param name="date">From wich date to bring the values</param>
        public static void updateCallsForCalender(DateTime date)
        {
            // Records the day and appends that day's calls; duplicates are prevented only by the
            // caller removing the day first.
            if (usedDateForCalender == null)
                usedDateForCalender = new List<DateTime>();
            usedDateForCalender.Add(date);
            CallsForCalender.AddRange(CallDetails.ConvertFromTblToCurrentExt(df.GetCall(date)));
        }
        /// <summary>
        /// Brings call details for appointment calender for today
        /// </summary>
        public static void GetAllCallsForCalenderForToday()
        {

            // On later calls, today's calls and its used-date entry are removed before reloading,
            // so repeated calls do not duplicate today's calls.
            if (CallsForCalender != null)
            {
                CallsForCalender.RemoveAll(x => x.Date.Date == DateTime.Now.Date);
                usedDateForCalender.RemoveAll(x => x.Date == DateTime.Now.Date);
                updateCallsForCalender(DateTime.Now);
            }
            else
            {
                CallsForCalender = new List<CallDetails>();
                updateCallsForCalender(DateTime.Now);
            }
        }
        /// <summary>
        /// Copies one recording by SCP from the dateFormat subfolder of the Asterisk monitor folder
        /// into path, creating path if needed. The local name changes ".WAV" to ".wav" and drops
        /// every '*'. Any error shows its message and returns false.
        /// </summary>
        public static bool DownloadRecording(string clientIp, int port, string username, string password, string dateFormat, string filename, string path)
        {
            try
            {
                using (Tamir.SharpSsh.Scp scp = new Tamir.SharpSsh.Scp(clientIp, username, password))
                {
                    scp.Connect(port);
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                    scp.Get("/var/spool/asterisk/monitor/" + dateFormat + "/" + filename, Path.Combine(path, filename.Replace(".WAV", ".wav").Replace("*", "")));
                    scp.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// A static field initializer, so it exists before any thread locks on it. It guards only
        /// the cdr inserts that updateResponce starts.
        /// </summary>
        static object accessDbMutex = new object();


    }
}
