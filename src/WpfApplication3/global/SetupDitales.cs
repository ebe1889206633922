/*
 * Holds one setup record (Id, Ip, SecurtyCode, Version) as a bindable object and builds a list of
 * them from DataTable rows. SecurtyCode is decrypted with Actions.DecryptString as each row is
 * read. Ip, SecurtyCode and Version raise PropertyChanged when set through their properties; Id
 * raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;

namespace WpfApplication3.global
{
    public class SetupDitales:INotifyPropertyChanged
    {                                                
        private int id;
        private string ip;
        private string securtyCode;
        private string version;
        #region getter & setter
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
        public string Ip
        {
            get { return this.ip; }
            set { this.ip = value; RaisePropertyChanged("Ip"); }
        }
        public string SecurtyCode
        {
            get { return this.securtyCode; }
            set { this.securtyCode = value; RaisePropertyChanged("SecurtyCode"); }
        }
              
        public string Version
        {
            get { return this.version; }
            set { this.version = value; RaisePropertyChanged("Version"); }
        }
       
        #endregion


        /// <summary>
        /// Builds one object per row, in row order, and an empty table gives an empty list. ID must
        /// parse as an int, or int.Parse throws and no list is returned. Version is written
        /// straight to its field, so no PropertyChanged fires, and no handler can be attached to
        /// the new object at that point anyway.
        /// </summary>
        public static List<SetupDitales> ConvertFromTblToCampnyDitales(DataTable dt)
        {
            List<SetupDitales> Campny = new List<SetupDitales>();
            foreach (DataRow row in dt.Rows)
            {
                Campny.Add(new SetupDitales());
                Campny.Last().Id = int.Parse(row["ID"].ToString());
                Campny.Last().Ip = row["IP"].ToString();
                Campny.Last().SecurtyCode = global::@global.Actions.DecryptString(row["SecurtyCode"].ToString());
                Campny.Last().version = row["Version"].ToString();               
            }
            return Campny;

        }

        #region Notify

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
