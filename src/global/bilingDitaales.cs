/*
 * Holds one extension's billing entry (seconds, limit, card number, comment and update date)
 * together with that user's name and password, and raises change notifications for data binding.
 * ConvertFromTblToBilling builds the entries from a DataTable and fills in name and password by
 * matching extensions against the user list. addAllUsers then adds an empty entry for each user
 * who has none, so each user's extension appears at least once. Entries read from the table start
 * selected, and the added ones start unselected.
 */
using MySql.Data.MySqlClient;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace @global
{
    public class bilingDitaales : INotifyPropertyChanged
    {
        private string ext;
        private DateTime? date;
        private string id;
        private int bilSec;
        private string name;
        private string comment;
        private bool select;
        private string password;
        private float limit_amount_add;
        private string num_card;

        public string Ext
        {
            get { return ext; }
            set
            {
                ext = value;
                RaisePropertyChanged("Ext");
            }
        }
        public DateTime? Date
        {
            get { return date; }
            set
            {
                date = value;
                RaisePropertyChanged("Date");
            }
        }
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged("Id");
            }
        }
        public int BilSec
        {
            get { return bilSec; }
            set
            {
                bilSec = value;
                RaisePropertyChanged("BilSec");
            }
        }
        /// <summary>
        /// A null name is replaced with "" on first read, so bindings never get null, even for
        /// entries whose extension matched no user.
        /// </summary>
        public string Name
        {
            get
            {
                if (name == null)
                {
                    name = "";
                }
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                RaisePropertyChanged("Comment");
            }
        }
        public bool Select
        {
            get { return select; }
            set
            {
                select = value;
                RaisePropertyChanged("Select");
            }
        }
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }
        public float Limit_amount_add
        {
            get { return limit_amount_add; }
            set
            {
                limit_amount_add = value;
                RaisePropertyChanged("Limit_amount_add");
            }
        }
        public string Num_card
        {
            get { return num_card; }
            set
            {
                num_card = value;
                RaisePropertyChanged("Num_card");
            }
        }

        public static List<bilingDitaales> ConvertFromTblToBilling(DataTable dt, List<User> users)
        {
            List<bilingDitaales> bilings = new List<bilingDitaales>();
            foreach (DataRow dr in dt.Rows)
            {
                bilings.Add(new bilingDitaales());
                
                    DateTime tk;
                    // An empty or unparseable dateUpdate gives a null Date instead of throwing.
                    bilings.Last().Date = DateTime.TryParse(dr["dateUpdate"].ToString(), out tk) ? DateTime.Parse(dr["dateUpdate"].ToString()) : (DateTime?)null;
                
                // The seconds column must hold an integer; an empty value makes int.Parse throw,
                // which stops the whole conversion.
                bilings.Last().BilSec = int.Parse(dr["seconds"].ToString());
                bilings.Last().Ext = dr["ext"].ToString();
                // The first user with the same extension is used; with no match, the name and
                // password stay null. Both are set through fields, so no Name or Password change
                // event is raised.
                var user = users.Where(x => x.Extension == bilings.Last().Ext).FirstOrDefault();
                if (user != null)
                {
                    bilings.Last().name = user.Name;
                    bilings.Last().password = user.Password;
                }

                bilings.Last().Comment = dr["comment"].ToString();
                // An empty limit becomes 0; otherwise float.Parse uses the current culture, so a
                // value such as "12.5" needs a culture whose decimal separator is a dot.
                bilings.Last().limit_amount_add = dr["limit_amount_add"].ToString()!="" ? float.Parse(dr["limit_amount_add"].ToString()) : 0;
                bilings.Last().Num_card = dr["num_card"].ToString();
                bilings.Last().Id = dr["ID"].ToString();
                bilings.Last().select = true;
            }
            
            return bilings;
        }

        public static List<bilingDitaales> addAllUsers(List<bilingDitaales> bilings, List<User> users)
        {
            // The new list holds the same entry objects, so later edits to an entry show up in
            // both lists.
            List<bilingDitaales> allBilings = new List<bilingDitaales>();
            bilings.ForEach(item => { allBilings.Add(item); });
            foreach (User item in users) {
                if (item.Extension == "262") {
                    item.Extension = "262";
                }
                // Users whose extension already has an entry are skipped. This includes a later
                // user who shares an extension with an entry just added.
                if (allBilings.Where(x => x.Ext == item.Extension).Count() < 1)
                {
                    // Added entries have zero seconds and no date or card, and they stay
                    // unselected, which tells them apart from rows loaded from the table.
                    allBilings.Add(new bilingDitaales());
                    allBilings.Last().BilSec = 0;
                    allBilings.Last().Ext = item.Extension;
                    allBilings.Last().name = item.Name;
                    allBilings.Last().select = false;
                    allBilings.Last().password = item.Password;

                }
            }
            return allBilings;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
