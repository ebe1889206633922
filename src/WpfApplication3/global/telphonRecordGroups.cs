/*
 * Reads phone-book group rows into objects with an id and a name, one per row in table order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WpfApplication3.global
{
    /// <summary>
    /// A phone-book group (asterisk.quadetro_phonBoock_groups).
    /// </summary>
    public class telphonRecordGroups
    {
        int id;
        string name;
        public int Id { get => id; set => id = value; }
        public string Name { get => name; set => name = value; }

        public static List<telphonRecordGroups> ConvertFromTblToBlocking_numbers(DataTable dt)
        {
            List<telphonRecordGroups> groups = new List<telphonRecordGroups>();
            foreach (DataRow row in dt.Rows)
            {
                groups.Add(new telphonRecordGroups());
                // A DBNull or blank ID makes int.Parse throw FormatException, while a DBNull name
                // becomes an empty string.
                groups.Last().id = int.Parse(row["ID"].ToString());
                groups.Last().name = row["name"].ToString();
            }
            return groups;
        }
    }
}
