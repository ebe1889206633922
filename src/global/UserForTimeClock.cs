/*
 * Holds one time-clock user's details as bindable properties and builds a list of them from a
 * DataTable. Each public setter stores its value and raises PropertyChanged with the property
 * name. The Office setter also checks the current group against Global.Offices. The converter
 * writes fields directly, so building rows sends no notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Data;
namespace global
{
    public class UserForTimeClock:INotifyPropertyChanged
    {
        private  int id;
        private string userName;
        private string mail;
        private string office;
        private string group;
        private string pasword;
        private int standardHours;
        private bool select;

        public int Id { get { return id; } set { id = value; RaisePropertyChanged("Id"); } }
        public string UserName { get { return userName; } set { userName = value; RaisePropertyChanged("UserName"); } }
        public string Mail { get { return mail; } set { mail = value; RaisePropertyChanged("Mail"); } }
        public string Office { get { return office; } set { office = value;
        // Group is cleared when no office in Global.Offices has this name and lists the current
        // group. For example, with office "A" listing only "x" and group "y", Group becomes "" and
        // raises its own notification before Office's.
        if (Global.Offices.Where(x => (x.OfficeName == office) & x.Groups.Where(y => (y == group)).Count() > 0).Count() == 0) 
        {Group="";} ; RaisePropertyChanged("Office"); } }
        public string Group { get { return group; } set { group = value; RaisePropertyChanged("Group"); } }
        public string Pasword { get { return pasword; } set { pasword = value; RaisePropertyChanged("Pasword"); } }
        public int StandardHours { get { return standardHours; } set { standardHours = value; RaisePropertyChanged("StandardHours"); } }
        public bool Select { get { return select; } set { select = value; RaisePropertyChanged("Select"); } }
  
        #region INotifyPropertyChanged member
        public event PropertyChangedEventHandler PropertyChanged;
        
        private void RaisePropertyChanged(string  p)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }
        #endregion

        /// <summary>
        /// Creates one user per row, in row order, reading fields by column name; an empty table
        /// gives an empty list.
        /// </summary>
        public static List<UserForTimeClock> ConvertFromTblToUserForTimeClock(DataTable dt)
        {
            List<UserForTimeClock> Users = new List<UserForTimeClock> ();
            int i = 0;
            foreach (DataRow dr in dt.Rows)
            { Users.Add(new UserForTimeClock ());
              // int.Parse throws on a non-numeric employid, which aborts the whole conversion.
              Users.Last().Id = int.Parse ( dr["employid"].ToString());
              // The backing fields are set directly, so no PropertyChanged fires and the Office
              // group check is skipped.
              Users.Last().userName = dr["empfullname"].ToString();
              i = 0;
              // TryParse leaves i at 0 when it fails, so an empty or non-numeric value gives 0
              // standard hours.
              int.TryParse ( dr["standardHours"].ToString(),out i);
              Users.Last().standardHours = i;
              Users.Last().office = dr["office"].ToString();
              Users.Last().group = dr["groups"].ToString();
              Users.Last().mail = dr["email"].ToString();

            }
            

            return Users;
        }
    }
}
