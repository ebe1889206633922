/*
 * Reads extension rows into User objects, one per row in table order. All three columns are copied
 * as text, so a DBNull becomes an empty string.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace global
{
    /// <summary>
    /// One extension of the exchange (asterisk.users).
    /// </summary>
    public class User
    {
        string extension;
        string name;
        string password;
        public string Extension { get => extension; set => extension = value; }
        public string Name { get => name; set => name = value; }
        public string Password { get => password; set => password = value; }

        public static List<User> ConvertFromTblToque(DataTable dt)
        {
            List<User> users = new List<User>();
            foreach (DataRow row in dt.Rows)
            {
                // Each row must have extension, name and password columns; the DataRow indexer
                // throws ArgumentException for a column the table lacks.
                users.Add(new User());
                users.Last().extension = row["extension"].ToString();
                users.Last().name = row["name"].ToString();
                users.Last().password = row["password"].ToString();
            }
            return users;
        }
    }
}
