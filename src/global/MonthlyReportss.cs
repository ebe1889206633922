/*
 * Builds a per-weekday summary of call records: the average number of answered and unanswered
 * calls per day, and the average wait and talk times. ConvertFromCallsToMonthlyReportsstring first
 * groups the ResponseTimeDetails by calendar date and computes per-date counts and averages. It
 * then adds each date's figures into one of seven rows indexed by DayOfWeek, with Sunday as 0, and
 * counts how many dates fell on each weekday. Finally it divides each row by its count. All the
 * summary properties raise PropertyChanged for binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using WpfApplication3.global;

namespace global
{
    public class MonthlyReportss : INotifyPropertyChanged
    {
        private string day;



        public string Day
        {
            get { return day; }
            set
            { day = value;
            RaisePropertyChanged("Day");
            }

        }

        private int avregeAns;



        public int AvregeAns
        {
            get { return avregeAns; }
            set { 
                avregeAns = value;
            RaisePropertyChanged("AvregeAns");
            }
        }

        private int avregeNoAns;
        public int AvregeNoAns
        {

            get { return avregeNoAns; }
            set { 
                avregeNoAns = value;
            RaisePropertyChanged("AvregeNoAns");
            }
        }
 
        private int avregeWhait;

         
        public int AvregeWhait
        {
            get { return avregeWhait; }
            set { 
                avregeWhait = value;
            RaisePropertyChanged("AvregeWhait");
            }
        }

        private int avregeBillSec;
        public int AvregeBillSec
        {
            get { return avregeBillSec; }
            set { 
                avregeBillSec = value;
            RaisePropertyChanged("AvregeBillSec");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {

            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// A null list throws from OrderBy. An empty list still returns seven rows that carry day
        /// labels and all-zero figures.
        /// </summary>
        public static List<MonthlyReportss> ConvertFromCallsToMonthlyReportsstring(List<ResponseTimeDetails> ResponseTimeDetails)//ConvertFromCallsToMonthlyReportsstring
        {
            // The key is the date part only, so calls made at different times on the same day
            // share one group. The two Answer strings are compared exactly; a call matching
            // neither still counts toward the wait and talk averages.
            var query = from responces in ResponseTimeDetails.OrderBy(Respons => Respons.Date)
                        group responces by new { responces.Date.Date } into g
                        select new
                        {
                            date = g.Key.Date,
                            sumNoAns = g.Where(x => x.Answer == "לא נענתה").Count(),
                            sumAns = g.Where(x => x.Answer == "נענתה").Count(),
                            TimeWhaitAverge = g.Average(x => x.DurationTillAns),
                            TimeSpeakAverge = g.Average(x => x.BilSec)
                        };
            List<MonthlyReportss> responZeresuti = new List<MonthlyReportss>();

            // Entry i counts the distinct dates that fell on weekday i and serves as the divisor
            // in the final loop.
            List<int> numAppputOnDay = new List<int>();
            for (int i = 0; i < 7; i++)
            {
                responZeresuti.Add(new MonthlyReportss());
                // The he-IL DayNames array starts at Sunday, which lines up with DayOfWeek 0. The
                // culture lookup sits inside the loop, so it runs once per weekday.
                CultureInfo ci = CultureInfo.GetCultureInfo("he-IL");
                responZeresuti.Last().day = " ימי  " + ci.DateTimeFormat.DayNames[i].Replace("יום", "");
                numAppputOnDay.Add(0);
            }
            foreach (var responce in query)
            {

                // ToString("d") gives the numeric value of the enum, "0" for Sunday through "6"
                // for Saturday, and int.Parse turns it back into the row index.
                numAppputOnDay[int.Parse(responce.date.DayOfWeek.ToString("d"))]++;
                responZeresuti[int.Parse(responce.date.DayOfWeek.ToString("d"))].avregeAns += responce.sumAns;
                responZeresuti[int.Parse(responce.date.DayOfWeek.ToString("d"))].avregeNoAns += responce.sumNoAns;
                // Convert.ToInt32 rounds each per-date average to the nearest integer, with ties
                // going to the even number, so 2.5 becomes 2 and 3.5 becomes 4.
                responZeresuti[int.Parse(responce.date.DayOfWeek.ToString("d"))].avregeWhait += Convert.ToInt32(responce.TimeWhaitAverge);
                responZeresuti[int.Parse(responce.date.DayOfWeek.ToString("d"))].AvregeBillSec += Convert.ToInt32(responce.TimeSpeakAverge);
            }
            for (int i = 0; i < 7; i++)
            {
                // Weekdays with no dates are skipped to avoid dividing by zero, and their figures
                // stay at zero.
                if(numAppputOnDay[i]!=0)
                {
                   
                    // Integer division truncates. For example, two Mondays with 7 and 4 answered
                    // calls give 11 / 2 = 5.
                    responZeresuti[i].avregeAns = responZeresuti[i].avregeAns / numAppputOnDay[i];
                    responZeresuti[i].avregeBillSec = responZeresuti[i].avregeBillSec / numAppputOnDay[i];
                    responZeresuti[i].AvregeNoAns = responZeresuti[i].AvregeNoAns / numAppputOnDay[i];
                    responZeresuti[i].avregeWhait = responZeresuti[i].avregeWhait / numAppputOnDay[i];
                }
            }
            return responZeresuti;



        }

    }
}
