/*
 * Holds a page's name and numeric id; changes to the name are announced to bindings.
 * ConvertFromTblToPages turns each DataTable row into one Pages item and keeps the row order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace global
{
    public class Pages : INotifyPropertyChanged
    {
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
               RaisePropertyChanged("Name");
            }
        }

        private int id;
        public int Id
        {
            get { return id; }
            // The setter raises no PropertyChanged, unlike Name.
            set { id = value; }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Each row needs "name" and "ID" columns, and ID must parse as an int, otherwise the call
        /// throws. An empty table returns an empty list.
        /// </summary>
        public static List<Pages> ConvertFromTblToPages(DataTable dt)//ConvertFromTblToPages
        {


           
            List<Pages> asefAmudim = new List<Pages>();

            foreach (DataRow row in dt.Rows)
            {
                asefAmudim.Add(new Pages());
                asefAmudim.Last().Name = row["name"].ToString();
                asefAmudim.Last().Id = int.Parse(row["ID"].ToString());
            }
            return asefAmudim;

        }
    }
}
