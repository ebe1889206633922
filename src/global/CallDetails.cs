/*
 * Models one call-log record for WPF binding and builds lists of them from DataTable rows in two
 * shapes. ConvertFromTblToCall maps a full call row: it picks Src from cnum or src, then takes a
 * display name from the shared Global.PhoneBook and Global.users lists, and finally from cnam or
 * clid after ReencodeText repairs mis-decoded text. ConvertFromTblToCurrentExt maps rows as seen
 * from Global.currentPrivilege.PhysicalExt, deciding direction and the other party's number. Both
 * read those Global collections when they run, so names resolve only against what the collections
 * hold at that moment. CompareTo orders records by name length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Data;
using MySql.Data.MySqlClient;
using WpfApplication3;
using WpfApplication3.global;

namespace @global
{
public class CallDetails : INotifyPropertyChanged, IComparable<CallDetails>
{
      #region attributes


        private int id;
        private string number;
        private string extOrPhone;
        private string inOut;
        private string did;
        private int bilSec;
        private int duration;
        private DateTime date;
        private string answer;
        private string name;
        private string recordingfile;
        private string lastapp;
        private string src;
        private string dst;
        private string linkedid;
        private string dcontext;
        private string lastdata;
        private string outbound_cnum;

        #endregion
        #region getter & setter
        /// <summary>
        /// Id raises no PropertyChanged when set, unlike the other properties here, and neither
        /// converter assigns it, so converted records keep 0.
        /// </summary>
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
        public string Number
        {
            get { return this.number; }
            set { this.number = value; RaisePropertyChanged("Number"); }
        }
        
        public string ExtOrPhone
        {
            get { return this.extOrPhone; }
            set { this.extOrPhone = value; RaisePropertyChanged("ExtOrPhone"); }
        }
       
        public string InOut
        {
            get { return this.inOut; }
            set { this.inOut = value; RaisePropertyChanged("InOut"); }
        }
       
        public string Did
        {
            get { return this.did; }
            set { this.did = value; RaisePropertyChanged("Did"); }
        }
        
        public int BilSec
        {
            get { return this.bilSec; }
            set { this.bilSec = value; RaisePropertyChanged("BilSec"); }
        }
        
        public int Duration
        {
            get { return this.duration; }
            set { this.duration = value; RaisePropertyChanged("Duration"); }
        }
        
        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; RaisePropertyChanged("Date"); }
        }
       
        public string Answer
        {
            get { return this.answer; }
            set { this.answer = value; RaisePropertyChanged("Answer"); }
        }
        
        public string Name
        {
            get { return this.name; }
            set { this.name = value; RaisePropertyChanged("Name"); }
        }
        
        public string Recordingfile
        {
            get { return this.recordingfile; }
            set { this.recordingfile = value; RaisePropertyChanged("Recordingfile"); }
        }
        
        /// <summary>
        /// A null lastapp is replaced by "" and stored on first read, so callers get "" rather than
        /// null. Records from ConvertFromTblToCurrentExt never set it and therefore read as "".
        /// Lastdata below works the same way.
        /// </summary>
        public string Lastapp
        {
            get
            {
                if (this.lastapp == null)
                { this.lastapp = ""; }
                return this.lastapp;
            }
            set { this.lastapp = value; RaisePropertyChanged("Lastapp"); }
        }
        public string Src
        {
            get { return this.src; }
            set { this.src = value; RaisePropertyChanged("Src"); }
        }

        public string Dst
        {
            get { return this.dst; }
            set { this.dst = value; RaisePropertyChanged("Dst"); }
        }
        public string Linkedid
        {
            get { return this.linkedid; }
            set { this.linkedid = value; RaisePropertyChanged("Linkedid"); }
        }
      
        public string Dcontext
        {
            get { return this.dcontext; }
            set { this.dcontext = value; RaisePropertyChanged("Dcontext"); }
        }
        
        public string Lastdata
        {
            get {
                if (this.lastdata == null)
                { this.lastdata = ""; }
                return this.lastdata; }
            set { this.lastdata = value; RaisePropertyChanged("Lastdata"); }
        }
        
        public string Outbound_cnum
        {
            get { return this.outbound_cnum; }
            set { this.outbound_cnum = value; RaisePropertyChanged("Outbound_cnum"); }
        }
        #endregion
        /// <summary>
        /// Maps each row to one record, in row order; a column that is missing from the table makes
        /// the row indexer throw. calldate goes through DateTime.Parse, and billsec and duration go
        /// through int.Parse, all under the current culture. One empty or malformed cell therefore
        /// throws, and no list is returned.
        /// </summary>
        public static List<CallDetails> ConvertFromTblToCall(DataTable dt)
        {
            List<CallDetails> CallsList = new List<CallDetails>();
            foreach (DataRow row in dt.Rows)
            {
                CallDetails call = new CallDetails();
                // Src prefers cnum and falls back to src when cnum is empty, while Number always
                // keeps the raw src. The name lookups below use Number; the cnam and clid checks
                // compare against Src. Example: cnum "" and src "0501234567" give Src
                // "0501234567".
                call.Src = row["cnum"].ToString() == "" ? row["src"].ToString() : row["cnum"].ToString();
                if (row["lastapp"].ToString().Equals("System"))
                {
                    // For a System row whose dst equals did, dst is blanked in the DataRow itself.
                    // Both Dst and ExtOrPhone then get "", and the caller's table is changed too.
                    // Example: dst "031234567" with did "031234567" gives Dst "".
                    if (row["dst"].Equals(row["did"].ToString()))
                        row["dst"] = "";
                }
                call.dst = row["dst"].ToString();
                call.Number = row["src"].ToString();
                call.recordingfile = row["recordingfile"].ToString();
                call.Date = DateTime.Parse(row["calldate"].ToString());
                call.BilSec = int.Parse(row["billsec"].ToString());
                call.Answer = row["disposition"].ToString();
                call.Duration = int.Parse(row["duration"].ToString());
                call.ExtOrPhone = row["dst"].ToString();
                call.did = row["did"].ToString();
                call.outbound_cnum = row["outbound_cnum"].ToString();
                // Phone book wins over the user list. A caller-ID name, when the row has one,
                // overwrites the name found.
                if (Global.PhoneBook.Where(x => x.Phone1 == call.Number | x.Phone2 == call.Number).Count()>0)
                {
                    // A phone-book entry matches when either Phone1 or Phone2 equals Number. The
                    // first match supplies Firstname and Lastname joined by one space.
                    call.name = Global.PhoneBook.Where(x => x.Phone1 == call.Number | x.Phone2 == call.Number).FirstOrDefault().Firstname + " " + Global.PhoneBook.Where(x => x.Phone1 == call.Number | x.Phone2 == call.Number).FirstOrDefault().Lastname;
                }
                else
                {
                    // Global.users is searched, by Extension equal to Number, only when no
                    // phone-book entry matched. With no match there either, name stays null until
                    // the cnam/clid step below.
                    if (Global.users.Where(x => x.Extension == call.Number).Count() > 0)
                        call.name = Global.users.Where(x => x.Extension == call.Number).FirstOrDefault().Name;
                }       
                // cnam is used only when it is non-empty and differs from Src. Otherwise clid is
                // tried, and failing both the name found above is kept, or "" when there is none.
                if (row["cnam"] != null && row["cnam"].ToString().Length>0 && !row["cnam"].ToString().Equals(call.Src))
                {
                    call.name = ReencodeText(row["cnam"].ToString());
                }                
                else if (row["clid"] != null && row["clid"].ToString().Length > 0 && !row["clid"].ToString().Equals(call.Src))
                {
                    // Quotes and angle brackets are stripped, then every occurrence of Src is
                    // removed, leaving the surrounding spaces in place. Example: clid "Front Desk"
                    // <201> with Src "201" becomes "Front Desk " with a trailing space.
                    string x=row["clid"].ToString().Replace("\"", "").Replace("<", "").Replace(">", "");
                    // The length check matters because String.Replace throws ArgumentException
                    // when the text to replace is empty.
                    if(call.Src.Length>0)
                        x=x.Replace(call.Src, "");
                    call.name = ReencodeText(x);
                }                    
                else
                { call.name = call.name ?? ""; }
                call.Lastapp = row["lastapp"].ToString();
                call.Linkedid = row["linkedid"].ToString();
                call.Dcontext = row["dcontext"].ToString();
                call.Lastdata = row["lastdata"].ToString();              
                CallsList.Add(call);
            }
            return CallsList;

        }
        /// <summary>
        /// Repairs text whose UTF-8 bytes were decoded as Windows-1252. Text comes back unchanged
        /// when it is pure ASCII or holds a character Windows-1252 cannot encode. Otherwise its
        /// Windows-1252 bytes are decoded again as UTF-8. Example: "Ã©" encodes to bytes C3 A9,
        /// which decode as UTF-8 to "é".
        /// </summary>
        private static string ReencodeText(string text) {
            // Convert string to bytes
            Encoding iso88591 = Encoding.GetEncoding("Windows-1252");
            // Characters that Windows-1252 cannot hold come back from this round trip as "?", so a
            // defaultString that differs from text marks such characters.
            string defaultString = iso88591.GetString(iso88591.GetBytes(text));

            // If the string is ASCII, we don't need to convert it
            if (Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(text)).Equals(text))
                return text;

            // If the string was not encoded, we also don't need to convert it
            if (!text.Equals(defaultString))
                return text;

            // The string is encoded, so we convert it to utf8.
            return Encoding.UTF8.GetString(iso88591.GetBytes(text));
        }
        /// <summary>
        /// Builds records from the viewpoint of the logged-in extension. A row whose src equals
        /// Global.currentPrivilege.PhysicalExt is outgoing and its Number is dst; any other row is
        /// incoming and its Number is src. Name comes only from PhoneBook or users, with "" when
        /// neither matches, and Did is taken from outbound_cnum. Example: PhysicalExt "201" with
        /// src "201" and dst "0501234567" gives the outgoing label and Number "0501234567".
        /// </summary>
        public static List<CallDetails> ConvertFromTblToCurrentExt(DataTable dt)
        {
            List<CallDetails> Calls = new List<CallDetails>();
            foreach (DataRow row in dt.Rows)
            {
                Calls.Add(new CallDetails());
                Calls.Last().Src = row["src"].ToString();
                Calls.Last().dst = row["dst"].ToString();
                if (Calls.Last().Src == Global.currentPrivilege.PhysicalExt)
                {
                    Calls.Last().InOut = "יוצאת";
                    Calls.Last().Number = row["dst"].ToString();
                }
                else
                {
                    Calls.Last().InOut = "נכנסת";
                    Calls.Last().Number = row["src"].ToString();
                }
                if (Global.PhoneBook.Where(x => x.Phone1 == Calls.Last().Number | x.Phone2 == Calls.Last().Number).Count() > 0)
                {
                    Calls.Last().name = Global.PhoneBook.Where(x => x.Phone1 == Calls.Last().Number | x.Phone2 == Calls.Last().Number).FirstOrDefault().Firstname + " " + Global.PhoneBook.Where(x => x.Phone1 == Calls.Last().Number | x.Phone2 == Calls.Last().Number).FirstOrDefault().Lastname;
                }
                else
                {
                    if (Global.users.Where(x => x.Extension == Calls.Last().Number).Count() > 0)
                        Calls.Last().name = Global.users.Where(x => x.Extension == Calls.Last().Number).FirstOrDefault().Name;
                    else
                    {
                        Calls.Last().name = "";
                    }
                }               
                Calls.Last().Date = DateTime.Parse(row["calldate"].ToString());
                Calls.Last().BilSec=int.Parse(row["billsec"].ToString());
                Calls.Last().Answer= row["disposition"].ToString();
                Calls.Last().Duration= int.Parse(row["duration"].ToString());
                // ExtOrPhone is src in both directions here, whereas ConvertFromTblToCall puts dst
                // there.
                Calls.Last().ExtOrPhone = row["src"].ToString();
                Calls.Last().did = row["outbound_cnum"].ToString();
                Calls.Last().recordingfile= row["recordingfile"].ToString();
                Calls.Last().Linkedid= row["linkedid"].ToString();
               

            }
            return Calls;

        }

        /// <summary>
        /// Orders by the length of Name only, so names of equal length compare as 0 whatever their
        /// text. For example, "abc" and "xyz" are equal and "abcd" sorts after both. Name must be
        /// non-null on both records.
        /// </summary>
        public int CompareTo(CallDetails obj)
        {
            if (Name.Length < obj.Name.Length)
                return -1;
            if (Name.Length == obj.Name.Length)
                return 0;
            else
                return 1;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
