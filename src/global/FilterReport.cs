/*
 * Holds one saved report filter: a display name, a numeric id, query text, a kind and a dictionary
 * of named items. Name, Query and Items raise PropertyChanged when set, while Id and KindOfFilter
 * change without notifying. The static converter builds the list from a table. DistributingReports
 * later looks filters up by Id and copies their members.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renci.SshNet;
using System.Windows;
using System.ComponentModel;

namespace global
{
    public class FilterReport : INotifyPropertyChanged
    {
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { 
                name = value;
            RaisePropertyChanged("Name");
            }
        }
        private int id;
        public int Id
        {
            get { return id; }
            // This setter raises no PropertyChanged, and neither does the KindOfFilter setter, so
            // a bound view does not see changes made to either after binding.
            set { id = value; }
        }
        private string query;
        public string Query {
            get { return query; }
            set { query = value;
            RaisePropertyChanged("Query");
            }
        }
        private int kindOfFilter;
        public int KindOfFilter
        {
            get { return kindOfFilter; }
            set { kindOfFilter = value; }
        }

        /// <summary>
        /// Items is null until it is assigned, and the converter leaves it null, so readers must
        /// handle a missing dictionary.
        /// </summary>
        private Dictionary<string, object> items;
        public Dictionary<string, object> Items 
        {
            get { return items; }
            set { 
                items = value;
            RaisePropertyChanged("Items"); }
        }
        /// <summary>
        /// Builds one filter per row from the Name, Id, Query and kindOfFilter columns. Id and
        /// kindOfFilter must parse as integers, or the whole load throws. Items is not touched.
        /// </summary>
        public static List<FilterReport> ConvertFromTblToFilterReport(DataTable dt)
        {
            List<FilterReport> Return = new List<FilterReport>();
            foreach (DataRow row in dt.Rows)
            {
                Return.Add(new FilterReport());
                Return.Last().Name = row["Name"].ToString();
                Return.Last().Id = int.Parse(row["Id"].ToString());
                Return.Last().Query = row["Query"].ToString();
                // This is written through the field, so no notification is raised. The three
                // columns before it go through setters, but no handler is attached yet.
                Return.Last().kindOfFilter = int.Parse(row["kindOfFilter"].ToString());
            }
            return Return;
        }
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
