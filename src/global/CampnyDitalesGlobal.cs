/*
 * Holds company-wide settings as a bindable object: company name, door-opening numbers, a
 * WhachAfterMe code, numeric limits, mail strings, SMTP server details and a login flag. The
 * constructor fills defaults, and ConvertFromTblToCampnyDitales builds one object per DataTable
 * row, overwriting those defaults. Property setters raise PropertyChanged, but several assignments
 * in the converter and constructor write backing fields directly and raise nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using MySql.Data.MySqlClient;
using WpfApplication3;
using WpfApplication3.global;

namespace @global
{
    public class CampnyDitalesGlobal:INotifyPropertyChanged
    {
        #region attributes
       
        private string nameCampny;        
        private string numExtOpenDoor;
        private string numOpenDoor;
        private string whachAfterMe;
        private float limit_amount_add;
        private int limitMaximumMesege;
        private float limit_User_fees;
        private string limitMailLoadVoice;
        private string limitMailExceptionAlert;
        private float numSecon;
        private string userAdministrator;
        private string smtpServer;
        private string smtpUsername;
        private string smtpPassword;
        private bool neadUserPas;
      
        #endregion
        #region getter & setter       
        /// <summary>
        /// Defaults are NumExtOpenDoor "250", WhachAfterMe "*72", NumSecon 1, and an empty
        /// NameCampny and numOpenDoor; the other strings stay null and the numbers 0. The converter
        /// replaces every one of these, so objects read from a table never keep them. For example,
        /// an empty limit_Num_Price_minute gives NumSecon 0, not 1.
        /// </summary>
        public CampnyDitalesGlobal()
        {
            NameCampny = "";                    
            NumExtOpenDoor = "250";            
            numOpenDoor = "";           
            WhachAfterMe = "*72";
            this.NumSecon = 1;
        }
        public string NameCampny
        {
            get { return this.nameCampny; }
            set { this.nameCampny = value; RaisePropertyChanged("NameCampny"); }
        }
        public string NumExtOpenDoor
        {
            get { return this.numExtOpenDoor; }
            set { this.numExtOpenDoor = value; RaisePropertyChanged("NumExtOpenDoor"); }
        }
        public string NumOpenDoor
        {
            get { return this.numOpenDoor; }
            set { this.numOpenDoor = value; RaisePropertyChanged("NumOpenDoor"); }
        }
        public string WhachAfterMe
        {
            get { return this.whachAfterMe; }
            set { this.whachAfterMe = value; RaisePropertyChanged("WhachAfterMe"); }
        }
        public float Limit_amount_add
        {
            get
            {
                return this.limit_amount_add;
            }
            set
            {
                this.limit_amount_add = value; 
                RaisePropertyChanged("Limit_amount_add");
            }
        }
        public int LimitMaximumMesege
        {
            get
            {
                return this.limitMaximumMesege;
            }
            set
            {
                this.limitMaximumMesege = value;
                RaisePropertyChanged("LimitMaximumMesege");
            }
        }
        public float Limit_User_fees
        {
            get
            {
                return this.limit_User_fees;
            }
            set
            {
                this.limit_User_fees = value;
                RaisePropertyChanged("Limit_User_fees");
            }
        }
        public string LimitMailLoadVoice
        {
            get
            {
                return this.limitMailLoadVoice;
            }
            set
            {
                this.limitMailLoadVoice = value;
                RaisePropertyChanged("LimitMailLoadVoice");
            }
        }
        public string LimitMailExceptionAlert
        {
            get
            {
                return this.limitMailExceptionAlert;
            }
            set
            {
                this.limitMailExceptionAlert = value;
                RaisePropertyChanged("LimitMailExceptionAlert");
            }
        }
        
        /// <summary>
        /// NumSecon is loaded from the limit_Num_Price_minute column, not from a column of its own
        /// name.
        /// </summary>
        public float NumSecon
        {
            get
            {
                return this.numSecon;
            }
            set
            {
                this.numSecon= value;
                RaisePropertyChanged("NumSecon");
            }
        }
        public string UserAdministrator
        {
            get { return this.userAdministrator; }
            set
            {
                this.userAdministrator = value;
                RaisePropertyChanged("UserAdministrator");
            }
        }
        public string SmtpServer
        {
            get { return this.smtpServer; }
            set
            {
                this.smtpServer = value;
                RaisePropertyChanged("SmtpServer");
            }
        }

        public string SmtpUsername
        {
            get { return this.smtpUsername; }
            set
            {
                this.smtpUsername = value;
                RaisePropertyChanged("SmtpUsername");
            }
        }

        /// <summary>
        /// SmtpPassword holds the value exactly as read from the smtpPassword column; the converter
        /// applies no decryption to it.
        /// </summary>
        public string SmtpPassword
        {
            get { return this.smtpPassword; }
            set
            {
                this.smtpPassword = value;
                RaisePropertyChanged("SmtpPassword");
            }
        }

        public bool NeadUserPas
        {
            get { return this.neadUserPas; }
            set
            {
                this.neadUserPas = value;
                RaisePropertyChanged("NeadUserPas");
            }
        }
        #endregion
        /// <summary>
        /// Maps each row to one object, in row order, and an empty table gives an empty list.
        /// Numeric cells go through float.Parse or int.Parse under the current culture, so the
        /// decimal separator follows that culture, and any non-numeric text throws and stops the
        /// whole conversion. Text cells are copied with ToString, so a DBNull cell becomes "".
        /// </summary>
        public static List<CampnyDitalesGlobal> ConvertFromTblToCampnyDitales(DataTable dt)
        {
            List<CampnyDitalesGlobal> Campny = new List<CampnyDitalesGlobal>();
            foreach (DataRow row in dt.Rows)
            {
                Campny.Add(new CampnyDitalesGlobal());                
                Campny.Last().NameCampny = row["NameCampny"].ToString();
                Campny.Last().WhachAfterMe = row["WhachAfterMe"].ToString();
                Campny.Last().NumOpenDoor = row["NumOpenDoor"].ToString();
                Campny.Last().NumExtOpenDoor = row["NumExtOpenDoor"].ToString();
                // An empty cell maps to 0 for NumSecon, limit_amount_add and limit_User_fees. For
                // example, "" gives 0, and "2.5" gives 2.5 under a culture that uses "." as its
                // decimal separator. The last two are written to fields, so they raise no
                // PropertyChanged.
                Campny.Last().NumSecon = row["limit_Num_Price_minute"].ToString()!=""? float.Parse(row["limit_Num_Price_minute"].ToString()):0;
                Campny.Last().limit_amount_add = row["limit_amount_add"].ToString() != "" ? float.Parse(row["limit_amount_add"].ToString()) : 0;
                Campny.Last().limit_User_fees = row["limit_User_fees"].ToString() != "" ? float.Parse(row["limit_User_fees"].ToString()) : 0;
                Campny.Last().limitMailExceptionAlert = row["limitMailExceptionAlert"].ToString();
                Campny.Last().limitMailLoadVoice = row["limitMailLoadVoice"].ToString(); 
                // The literal text "null" is also treated as empty here, so "", "null" and DBNull
                // (which prints as "") all give 0, while "20" gives 20.
                Campny.Last().LimitMaximumMesege = row["limitMaximumMesege"].ToString()!=""& row["limitMaximumMesege"].ToString()!="null" ? int.Parse(row["LimitMaximumMesege"].ToString()) : 0;
                Campny.Last().UserAdministrator = row["userAdministrator"].ToString();
                // The three SMTP fields and neadUserPas are set through their fields, so none of
                // them raises PropertyChanged.
                Campny.Last().smtpPassword = row["smtpPassword"].ToString();
                Campny.Last().smtpServer = row["smtpServer"].ToString();
                Campny.Last().smtpUsername = row["smtpUsername"].ToString();
                // neadUserPas is true only for the exact text "1"; "0", "", "true" or any other
                // value gives false.
                Campny.Last().neadUserPas = row["neadUserPas"].ToString() == "1" ? true : false;
            }
            return Campny;
            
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
