/*
 * Holds one blocked number and its row id, raising change notifications for bound views, and maps
 * a DataTable with "Number" and "id" columns into a list of these objects.
 */
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace @global
{
    public class Blocking_numbers : INotifyPropertyChanged
    {
        private string number;
        private int id;

        public string Number
        {
            get { return number; }
            set
            {
                number = value;
                RaisePropertyChanged("Number");
            }
        }

        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged("Id");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Builds one object per row, in table order, and an empty table gives an empty list. A
        /// non-integer "id" makes int.Parse throw. The id is set through the field, so no Id change
        /// event is raised.
        /// </summary>
        public static List<Blocking_numbers> ConvertFromTblToBlocking_numbers(DataTable dt)
        {
            
                List<Blocking_numbers> numbers = new List<Blocking_numbers>();
                foreach (DataRow dr in dt.Rows)
                {
                    numbers.Add(new Blocking_numbers());
                    numbers.Last().Number = dr["Number"].ToString();
                    numbers.Last().id = int.Parse(dr["id"].ToString());
                }
                return numbers;
            
        }
    }
}
