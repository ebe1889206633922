/*
 * Turns rows of the privilege table into Privilege objects, and reads the login remembered in the
 * local table into one. Every property is a plain get/set pair over its field, with no checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WpfApplication3.global
{
    /// <summary>
    /// One app user and his rights (asterisk.quadetro_Privilege). Select is the "remember me" flag
    /// of the login kept in the local Privlage table.
    /// </summary>
    public class Privilege
    {
        int id;
        string user;
        string pass;
        bool select;
        string extensions;
        string exten_fop2;
        string password_fop2;
        string usrSms;
        string passSms;
        string physicalExt;
        bool ifThereIsWhatch;
        string mail;
        string visual_Page;
        int timeForInCamingCall;
        int questionnaireOrMesege;
        bool canAddGroups;
        bool isAdmin;
        public int Id { get => id; set => id = value; }
        public string User { get => user; set => user = value; }
        public string Pass { get => pass; set => pass = value; }
        /// <summary>
        /// Only ConvertFromTblToCurentPrivlageFirstTime sets this; ConvertFromTblToPrivlage leaves
        /// it false.
        /// </summary>
        public bool Select { get => select; set => select = value; }
        public string Extensions { get => extensions; set => extensions = value; }
        public string Exten_fop2 { get => exten_fop2; set => exten_fop2 = value; }
        public string Password_fop2 { get => password_fop2; set => password_fop2 = value; }
        public string UsrSms { get => usrSms; set => usrSms = value; }
        public string PassSms { get => passSms; set => passSms = value; }
        public string PhysicalExt { get => physicalExt; set => physicalExt = value; }
        public bool IfThereIsWhatch { get => ifThereIsWhatch; set => ifThereIsWhatch = value; }
        public string Mail { get => mail; set => mail = value; }
        public string Visual_Page { get => visual_Page; set => visual_Page = value; }
        public int TimeForInCamingCall { get => timeForInCamingCall; set => timeForInCamingCall = value; }
        public int QuestionnaireOrMesege { get => questionnaireOrMesege; set => questionnaireOrMesege = value; }
        public bool CanAddGroups { get => canAddGroups; set => canAddGroups = value; }
        public bool IsAdmin { get => isAdmin; set => isAdmin = value; }

        /// <summary>
        /// One privilege per row of quadetro_Privilege; the flags are stored as 1 or 0.
        /// </summary>
        public static List<Privilege> ConvertFromTblToPrivlage(DataTable dt)
        {
            List<Privilege> privileges = new List<Privilege>();
            // An empty table gives an empty list. Rows come back in table order, one object per
            // row.
            foreach (DataRow row in dt.Rows)
            {
                // Each row's object is added first and then filled through Last(), which is the
                // object just added.
                privileges.Add(new Privilege());
                // ID must be numeric text: a DBNull gives "" through ToString, and int.Parse then
                // throws FormatException.
                privileges.Last().id = int.Parse(row["ID"].ToString());
                // DBNull.ToString() is "", so a missing text column becomes an empty string, not
                // null.
                privileges.Last().user = row["user"].ToString();
                privileges.Last().pass = row["pass"].ToString();
                privileges.Last().extensions = row["extensions"].ToString();
                privileges.Last().exten_fop2 = row["exten_fop2"].ToString();
                privileges.Last().password_fop2 = row["pas_fop2"].ToString();
                privileges.Last().usrSms = row["UserForSms"].ToString();
                privileges.Last().passSms = row["PasForSms"].ToString();
                privileges.Last().physicalExt = row["fisical_ext"].ToString();
                // Only the text "1" is true; "0", a blank or any other text is false.
                privileges.Last().ifThereIsWhatch = row["IfThereIsWhatch"].ToString() == "1";
                privileges.Last().mail = row["Mail"].ToString();
                privileges.Last().visual_Page = row["visual_Page"].ToString();
                // TryParse writes straight into the new object's field and sets it to 0 when the
                // text is blank or not a number.
                int.TryParse(row["TimeForInCamingCall"].ToString(), out privileges.Last().timeForInCamingCall);
                int.TryParse(row["QuestionnaireOrMesege"].ToString(), out privileges.Last().questionnaireOrMesege);
                privileges.Last().canAddGroups = row["CanAddGroups"].ToString() == "1";
                privileges.Last().isAdmin = row["IsAdmin"].ToString() == "1";
            }
            return privileges;
        }

        /// <summary>
        /// The login remembered in the local Privlage table: its first row's user, pass and Chekd.
        /// </summary>
        public static Privilege ConvertFromTblToCurentPrivlageFirstTime(DataTable dt)
        {
            // Rows[0] throws IndexOutOfRangeException on an empty table, so a login must have been
            // saved first.
            DataRow row = dt.Rows[0];
            // Convert.ToBoolean takes a bool, a number (nonzero is true) or "True"/"False"; DBNull
            // throws InvalidCastException. The other fields keep their defaults: Id 0 and null
            // strings.
            return new Privilege() { user = row["user"].ToString(), pass = row["pass"].ToString(), select = Convert.ToBoolean(row["Chekd"]) };
        }
    }
}
