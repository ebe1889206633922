/*
 * Holds five string settings named after network services, plus three factories that fill them
 * from one DataRow. ConvertFromTblToPorts copies all five columns as they are.
 * ConvertFromTblToPassWord passes four of them through Actions.DecryptString and leaves Smtp null.
 * ConvertFromTblToUsers copies the same four columns without decrypting them and also leaves Smtp
 * null. In every factory, Ami is read from a column named "amy", which matches its backing field.
 */
using System.ComponentModel;
using System.Data;
using WpfApplication3.global;

namespace global
{
    public class ports : INotifyPropertyChanged
    {
        private string ssh;
        public string Ssh
        {
            get { return ssh; }
            set
            {
                ssh = value;
                RaisePropertyChanged("Ssh");
            }
        }

        private string mySql;
        public string MySql
        {
            get { return mySql; }
            set
            {
                mySql = value;
                RaisePropertyChanged("MySql");

            }
        }
        private string amy;
        /// <summary>
        /// Exposes the field amy under the name Ami, and raises the event with "Ami".
        /// </summary>
        public string Ami
        {
            get { return amy; }
            set
            {
                amy = value;
                RaisePropertyChanged("Ami");
            }
        }
        private string https;
        public string Https
        {
            get { return https; }
            set
            {
                https = value;
                RaisePropertyChanged("Https");
            }
        }
        private string smtp;
        public string Smtp
        {
            get { return smtp; }
            set
            {
                smtp = value;
                RaisePropertyChanged("Smtp");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Ami is set through its setter and the other values through their fields, which the
        /// initializer can reach inside the class. A missing column throws from the row indexer.
        /// </summary>
        public static ports ConvertFromTblToPorts(DataRow row)//ConvertFromTblToPorts
        {
            return new ports() { Ami = row["amy"].ToString(), https = row["https"].ToString(), mySql = row["mySql"].ToString(), ssh = row["ssh"].ToString(), smtp = row["smtp"].ToString() };
        }
        /// <summary>
        /// Each of the four columns is passed through Actions.DecryptString; Smtp is never assigned
        /// and stays null.
        /// </summary>
        public static ports ConvertFromTblToPassWord(DataRow row)//ConvertFromTblToPassWord
        {
            return new ports() { Ami = Actions.DecryptString(row["amy"].ToString()), https = Actions.DecryptString(row["https"].ToString()), mySql = Actions.DecryptString(row["mySql"].ToString()), ssh = Actions.DecryptString(row["ssh"].ToString()) };
        }
        /// <summary>
        /// Reads the same columns as ConvertFromTblToPorts except smtp, with no decryption, so Smtp
        /// stays null.
        /// </summary>
        public static ports ConvertFromTblToUsers(DataRow row)//ConvertFromTblToUsers
        {
            return new ports() { Ami = row["amy"].ToString(), https = row["https"].ToString(), mySql = row["mySql"].ToString(), ssh = row["ssh"].ToString() };
        }
    }
}
