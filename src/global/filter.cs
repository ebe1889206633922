/*
 * Holds the state of a search form as bindable properties: several text filters, a telephone
 * value, two date bounds, four more text fields and two integer settings. Each setter stores its
 * value and raises PropertyChanged with its own name, so a bound view and any listener can react.
 * The constructor starts every text field as an empty string rather than null and sets the date
 * range to cover the current day.
 */
using System;
using System.ComponentModel;

namespace global
{
    public class filter : INotifyPropertyChanged
    {
        private string eXFilter;

        public string EXFilter
        {
            get { return eXFilter; }
            set { eXFilter = value;
            RaisePropertyChanged("EXFilter"); }
        }
        private string eXNameFilter;

        public string EXNameFilter
        {
            get { return eXNameFilter; }
            set { eXNameFilter = value; 
            RaisePropertyChanged("EXNameFilter");}
        }
        private string eXNOFilter;

        public string EXNOFilter
        {
            get { return eXNOFilter; }
            set { eXNOFilter = value; 
            RaisePropertyChanged("EXNOFilter");}
        }
        private string dId;

        public string DId
        {
            get { return dId; }
            set { dId = value; 
            RaisePropertyChanged("DId");}
        }
        private string dIdIn;

        public string DIdIn
        {
            get { return dIdIn; }
            set { dIdIn = value;
            RaisePropertyChanged("DIdIn"); }
        }
        private string telephon;

        public string Telephon
        {
            get { return telephon; }
            set { telephon = value; 
            RaisePropertyChanged("Telephon");}
        }
        private DateTime fromDate;

        public DateTime FromDate
        {
            get { return fromDate; }
            set { fromDate = value; 
            RaisePropertyChanged("FromDate");}
        }
        private DateTime tilDate;

        public DateTime TilDate
        {
            get { return tilDate; }
            set { tilDate = value;     
            RaisePropertyChanged("TilDate");}
        }
        private string tfD;

        public string TfD
        {
            get { return tfD; }
            set { tfD = value;
            RaisePropertyChanged("TfD");
            }
        }
        private string tTD;

        public string TTD
        {
            get { return tTD; }
            set { tTD = value; 
            RaisePropertyChanged("TTD");}
        }
        private string tfB;

        public string TfB
        {
            get { return tfB; }
            set { tfB = value;
            RaisePropertyChanged("TfB");
            }
        }
        private string tTb;

        public string TTb
        {
            get { return tTb; }
            set { tTb = value;
            RaisePropertyChanged("TTb");
            }
        }
        /// <summary>
        /// The constructor does not set Dircshon or STFilter, so both start at 0.
        /// </summary>
        private int dircshon;

        public int Dircshon
        {
            get { return dircshon; }
            set { dircshon = value;
            RaisePropertyChanged("Dircshon");
            }
        }
        private int sTFilter;
        public int STFilter
        {
            get { return sTFilter; }
            set { 
                sTFilter = value;
            RaisePropertyChanged("STFilter");
            }
        }

        /// <summary>
        /// The constructor writes the fields directly rather than through the setters, so
        /// construction raises no PropertyChanged events. No handler could be attached at that
        /// point anyway.
        /// </summary>
        public filter()
        {
            // Using empty strings instead of null means that reading any of these text values
            // right after construction never yields null.
            tTb = "";
            tfB = "";
            tTD = "";
            tfD = "";
            // The range spans the whole current local day, for example from 00:00:00 to 23:59:59
            // of the same date. DateTime.Now is read separately for each part, so each part comes
            // from the clock at a slightly different moment.
            tilDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
            fromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            eXFilter = "";
            eXNameFilter = "";
            eXNOFilter = "";
            telephon = "";
            dId = "";
            dIdIn = "";
            
        }
        #region INotifyPropertyChanged
        /// <summary>
        /// Handlers are invoked synchronously on the caller's thread, with this object as the
        /// sender.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
