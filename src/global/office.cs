/*
 * Represents an office with an id, a name and the names of its groups, and loads a list of offices
 * from a DataTable. For each row, ConvertFromTblToOffice reads officename and officeid. It then
 * makes one call to Global.df.GetGroupFortimeclock with that id and copies every groupname from
 * the returned table into Groups.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace global
{
    public class office : INotifyPropertyChanged
        {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        
        private List<string> groups;

        /// <summary>
        /// The event fires only when the whole list is replaced; adding to or removing from the
        /// list raises nothing.
        /// </summary>
        public List<string> Groups
        {
            get { return groups; }
            set { 
                groups = value;
            RaisePropertyChanged("Groups");
            }
        }

        private string officeName;

        public string OfficeName
        {
            get { return officeName; }
            set { 
                officeName = value;
            RaisePropertyChanged("OfficeName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public static List<office> ConvertFromTblToOffice(DataTable dt)//ConvertFromTblToOffice
        {
            List<office> ansur = new List<office>();
            foreach (DataRow row in dt.Rows)
            {
                ansur.Add(new office());
                // Assigns the fields directly, so no events are raised while the office is being
                // built.
                ansur.Last().officeName = row["officename"].ToString();
                ansur.Last().Id = int.Parse(row["officeid"].ToString());
                ansur.Last().groups = new List<string>();
                // Id must already be set, because it is read here. Each row triggers one further
                // lookup, so n offices cost n extra calls.
                var dtt = Global.df.GetGroupFortimeclock(ansur.Last().Id);
                foreach (DataRow rw in dtt.Rows)
                {
                     ansur.Last().groups.Add(rw["groupname"].ToString());
                }

            }
            return ansur;

        }
    }
}
