/*
 * Holds a queue's name and number, and builds a list of queues from a table, one per row in table
 * order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace global
{
    /// <summary>
    /// One queue of the exchange (asterisk.queues_config): its number is the extension, its name
    /// the description.
    /// </summary>
    public class Que
    {
        string name;
        string number;
        public string Name { get => name; set => name = value; }
        public string Number { get => number; set => number = value; }

        public Que()
        {
        }
        /// <summary>
        /// The number stays null with this constructor.
        /// </summary>
        public Que(string name)
        {
            this.name = name;
        }
        public Que(string name, string number)
        {
            this.name = name;
            this.number = number;
        }

        public static List<Que> ConvertFromTblToque(DataTable dt)
        {
            List<Que> ques = new List<Que>();
            foreach (DataRow row in dt.Rows)
            {
                // The name comes from descr and the number from extension. A DBNull in either
                // becomes an empty string through ToString.
                ques.Add(new Que(row["descr"].ToString(), row["extension"].ToString()));
            }
            return ques;
        }
    }
}
