/*
 * Holds one phone-directory entry whose text and flag properties announce changes through
 * PropertyChanged so bound views refresh, and builds a list of entries from a DataTable.
 * ConvertFromTblToPhoneRecord walks the rows in order, appends a fresh record for each row, then
 * fills that last record column by column. Some values go through the public setters and some
 * straight into the backing fields. No handler is attached to the new record yet, so both routes
 * end in the same state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
namespace WpfApplication3.global
{
    public class PhoneRecord : INotifyPropertyChanged
    {
         
            private int id;

            /// <summary>
            /// The setter raises no PropertyChanged, so a view already bound to Id will not refresh
            /// when Id is changed later.
            /// </summary>
            public int Id
            {
                get { return id; }
                set { id = value; }
            }

            private string lastname;
            public string Lastname
            {
                get { return lastname; }
                set {
                    lastname = value;
                RaisePropertyChanged("Lastname");
                }
            }

            private string firstname;
            public string Firstname
            {
                get { return firstname; }
                set {
                    firstname = value;
                RaisePropertyChanged("Firstname");
                }
            }

            private string phone1;
            public string Phone1
            {
                get { return phone1; }
                set { 
                    phone1 = value;
                RaisePropertyChanged("Phone1");
                }
            }

            private string phone2;
            public string Phone2
            {
                get { return phone2; }
                set { 
                phone2 = value;
                RaisePropertyChanged("Phone2");
                }
            }
      
            private string owner;
            public string Owner
            {
                get { return owner; }
                set { 
                    owner = value;
                RaisePropertyChanged("Owner");
                }
            }
            private string _private;
            public string Private
            {
                get { return _private; }
                set { 
                    _private = value;
                RaisePropertyChanged("Private");
                }
            }
            private string company;
            public string Company
            {
                get { return company; }
                set { 
                    company = value;
                RaisePropertyChanged("Company");
                }
            }
      
            private bool select;
            public bool Select
            {
                get { return select; }
                set { 
                    select = value;
                RaisePropertyChanged("Select");
                }
            }
      
            private string mail;
            public string Mail
            {
                get { return mail; }
                set {
                    mail = value;
                     RaisePropertyChanged("Mail");
                }
            }
            /// <summary>
            /// Each row must have the columns Firstname, Lastname, phone1, phone2, Company, ID,
            /// Owner, private and mail, or the indexer throws. ID must parse as an int: a DBNull
            /// cell turns into an empty string, and int.Parse then throws FormatException. An empty
            /// table returns an empty list.
            /// </summary>
            public static List<PhoneRecord> ConvertFromTblToPhoneRecord(DataTable dt)//ConvertFromTblToPhoneRecord
            {
                List<PhoneRecord> ansur = new List<PhoneRecord>();

                foreach (DataRow row in dt.Rows)
                {
                    ansur.Add(new PhoneRecord());
                    ansur.Last().Firstname = row["Firstname"].ToString();
                    ansur.Last().Lastname = row["Lastname"].ToString();
                    // Writes the field rather than Phone1, so no event is raised; nothing is
                    // subscribed to the new record at this point.
                    ansur.Last().phone1 = row["phone1"].ToString();
                    ansur.Last().phone2 = row["phone2"].ToString();
                    ansur.Last().Company = row["Company"].ToString();
                    ansur.Last().Id = int.Parse(row["ID"].ToString());
                    ansur.Last().Owner = row["Owner"].ToString();
                    // Only the exact text "no" maps to the first label. Any other value maps to
                    // the second, including an empty string from DBNull and "No" with a different
                    // case.
                    ansur.Last().Private = row["private"].ToString() == "no" ? "כללי" : "פרטי";
                    ansur.Last().mail = row["mail"].ToString();
                }
                return ansur;

            }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event fires only when at least one handler is attached. The name passed in must
        /// match the property name exactly for bindings to pick it up.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
