/*
 * Holds one scheduled report mailing: the saved filter to run, the recipient address, the send
 * time, the frequency, the last send and the active and selected flags. Each property setter
 * stores its value and then raises PropertyChanged with its own name. The static converter builds
 * the list from a table and resolves each row's filterId against Global.filterReports, so those
 * filters must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;

namespace global
{
    public class DistributingReports : INotifyPropertyChanged
    {
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private int id;
        public int Id
        {
            get { return id; }
            set 
            {
                id = value;
                RaisePropertyChanged("Id"); 
            }
        }
        private DateTime timeSend;
        public DateTime TimeSend
        {
            get { return timeSend; }
            set {
                timeSend = value;
                RaisePropertyChanged("TimeSend");
            }
        }
        private FilterReport filterReport;
        public FilterReport FilterReport
        {
            get { return filterReport; }
            set
            {
                filterReport = value;
                RaisePropertyChanged("FilterReport");
            }
        }
        private string email;
        public string Email
        {
            get { return email; }
            set 
            {
                email = value;
                RaisePropertyChanged("Email");
            }
        }
        private bool select;

        public bool Select
        {
            get { return select; }
            set
            {
                select = value;
                RaisePropertyChanged("Select");
            }
        }
        private bool active;

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                RaisePropertyChanged("Active");
            }
        }
        private DateTime? last_date_send;

        public DateTime? Last_date_send
        {
            get { return last_date_send; }
            set
            {
                last_date_send = value;
                RaisePropertyChanged("Last_date_send");
            }
        }
        private int frequency;

        public int Frequency
        {
            get { return frequency; }
            set
            {
                frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }
        /// <summary>
        /// Builds one object per row, in row order, from the filterId, timeSend, email, Id,
        /// frequency, last_date_send and active columns. Non-numeric Id, filterId or frequency
        /// text, or an unparseable timeSend, throws and aborts the whole load.
        /// </summary>
        public static List<DistributingReports> ConvertFromTblDistributingReports(DataTable dt)
        {
            List<DistributingReports> Return = new List<DistributingReports>();
            foreach (DataRow row in dt.Rows)
            {
                Return.Add(new DistributingReports());
                Return.Last().FilterReport = new FilterReport();
                // The lookup is repeated for each copied member. If no loaded filter has this id,
                // SingleOrDefault returns null and reading .Name throws NullReferenceException. If
                // two filters share the id, it throws InvalidOperationException. The filter's Id
                // is not copied, so the new FilterReport keeps Id 0.
                Return.Last().FilterReport.Name = Global.filterReports.SingleOrDefault(x => x.Id == int.Parse(row["filterId"].ToString())).Name;
                Return.Last().FilterReport.Query = Global.filterReports.SingleOrDefault(x => x.Id == int.Parse(row["filterId"].ToString())).Query;
                Return.Last().FilterReport.KindOfFilter = Global.filterReports.SingleOrDefault(x => x.Id == int.Parse(row["filterId"].ToString())).KindOfFilter;
                // This assigns a reference, so this report and the loaded filter share one
                // dictionary, and a change made through either is seen by both.
                Return.Last().FilterReport.Items = Global.filterReports.SingleOrDefault(x => x.Id == int.Parse(row["filterId"].ToString())).Items;
                Return.Last().TimeSend = DateTime.Parse(row["timeSend"].ToString());
                // Some members are written through their fields, which skips PropertyChanged. On a
                // freshly created object no handler can be attached yet.
                Return.Last().email = row["email"].ToString();
                Return.Last().Id = int.Parse(row["Id"].ToString());
                Return.Last().Select = false;
                Return.Last().frequency = int.Parse(row["frequency"].ToString());
                // A DBNull or blank cell gives null, meaning no last send date. Any other text
                // must parse as a date.
                Return.Last().last_date_send = string.IsNullOrWhiteSpace(row["last_date_send"].ToString()) ? (DateTime?)null : DateTime.Parse(row["last_date_send"].ToString());
                // Only the exact text "1" marks the report active. Any other value, such as "0" or
                // an empty cell, leaves it inactive.
                Return.Last().active = row["active"].ToString() == "1" ? true : false;
                    
            }
            return Return;
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
