/*
 * Holds one record of a sum tied to a user, a student and a date. It is either built directly with
 * the four-argument constructor or loaded in bulk from a table. None of its properties notify, so
 * bindings do not observe changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace global
{
    public class ext_limit_history
    {
        /// <summary>
        /// Id is not set here and stays 0 until it is assigned.
        /// </summary>
        public ext_limit_history(int sum, string user, DateTime time, string student)
    {
        this.sum = sum;
        this.user = user;
        this.date = time;
        this.student = student;
    }
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int sum;
        public int Sum
        {
            get { return sum; }
            set { sum = value; }
        }
        private string user;

        public string User
        {
            get { return user; }
            set { user = value; }
        }
        private string student;

        public string Student
        {
            get { return student; }
            set { student = value; }
        }
        private DateTime date;

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        /// <summary>
        /// The table converter uses this constructor and then fills every member itself.
        /// </summary>
        public ext_limit_history() { }
        public static List<ext_limit_history> ConvertFromTblToHistory(DataTable dt)
        {
            List<ext_limit_history> Return = new List<ext_limit_history>();
            foreach (DataRow row in dt.Rows)
            {
                Return.Add(new ext_limit_history());
                Return.Last().user = row["user"].ToString();
                Return.Last().Id = int.Parse(row["ID"].ToString());
                Return.Last().sum = int.Parse(row["sum"].ToString());
                Return.Last().Student = row["student"].ToString();
                // An empty or unparseable date does not throw. It is replaced by a fixed fallback
                // date, so the row still loads. ID and sum have no such guard and throw on
                // non-numeric text.
                if(DateTime.TryParse(row["date"].ToString(),out _))
                Return.Last().date = DateTime.Parse(row["date"].ToString());
                else Return.Last().date = new DateTime(1993, 9, 13);
            }
            return Return;
        }
    }
}
