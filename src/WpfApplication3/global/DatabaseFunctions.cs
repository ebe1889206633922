/*
 * Wraps every query and update the program makes against two stores behind one DatabaseConnector
 * instance. One is a local store reached through getData, update and insert, written in Jet SQL
 * syntax with bracketed names and #date# literals. The other is a set of MySQL databases reached
 * through getDataFromMySql and UpdateAndDeleteAndInsertToMySql, which take the database name on
 * each call. Each method builds its SQL text by concatenation. Text values pass through EscapeJet
 * or EscapeMySql to match the target store, while numbers and booleans are written inline. Many
 * statements read Global.currentPrivilege, so that must be set before those methods run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Serialization;
using global;
using MySql.Data.MySqlClient;
using System.Windows.Media.Animation;

namespace WpfApplication3.global
{
   /// <summary>
   /// Every instance owns its own connector, opened in the constructor. Its methods are independent
   /// single statements, except the Cdr cache methods, which depend on each other through the
   /// CdrDates table.
   /// </summary>
   public class DatabaseFunctions
    {
       /// <summary>
       /// Shared by all methods; the Jet-style calls use the connection opened in the constructor,
       /// and the MySQL calls name their database per call.
       /// </summary>
       DatabaseConnector db = new DatabaseConnector();


       /// <summary>
       /// The connection is created here, so any method can be called directly after construction.
       /// </summary>
       public DatabaseFunctions(String dbname)
       {
           db.createConnection(dbname);
       }

       /// <summary>
       /// Null becomes an empty string rather than the text "null", so a missing value is stored as
       /// ''. Anything else is turned to text and escaped by MySqlHelper for use inside single
       /// quotes.
       /// </summary>
       private static string EscapeMySql(object value)
       {
           return value == null ? "" : MySqlHelper.EscapeString(value.ToString());
       }

       /// <summary>
       /// Jet text literals escape a quote by doubling it, so O'Neil becomes O''Neil. Null becomes
       /// an empty string.
       /// </summary>
       private static string EscapeJet(object value)
       {
           return value == null ? "" : value.ToString().Replace("'", "''");
       }
      

       //טבלאות
      public DataTable GetHistory()
       {

           // Rows are limited to the logged-in user, so Global.currentPrivilege must be set before
           // this is called.
           return db.getDataFromMySql("SELECT * FROM quadetro_history where UserId=" + Global.currentPrivilege.Id, "asterisk", "quadetro_history"); 
           
           
       }

      public DataTable GetTemplates()
       {

           return db.getDataFromMySql("SELECT * FROM quadetro_Templates ", "asterisk", "quadetro_Templates"); 


       }

      public DataTable GetPages()
      {

          return db.getDataFromMySql("SELECT * FROM quadetro_pages", "asterisk", "quadetro_pages"); 


      }

      public DataTable GetSetupDitales()
      {
      
          // Reads from the local Jet-style store, not from MySQL, as the bracketed table name
          // shows.
          return db.getData("SELECT * FROM [SetupDitales]");
           
      }

      public DataTable GetCampnyDitalesGlobal()
      {

          return db.getDataFromMySql("SELECT * FROM quadetro_campny_details", "asterisk", "quadetro_campny_details"); 


      }


      public string GetCurentVersion()
      {

          // Only the first row is read. An empty SetupDitales table makes Rows[0] throw instead of
          // returning a default.
          return db.getData("SELECT Version FROM [SetupDitales]").Rows[0]["Version"].ToString();

      }

      public DataRow GetCurentPorts()
      {

          // Returns the first row only. updatePorts writes every row, so in practice the table is
          // treated as a single settings row.
          return db.getData("SELECT * FROM [ports]").Rows[0];

      }

      public void updatePorts(ports ports1)
      {

          // No WHERE clause, so every row of ports is overwritten. The Ami value goes into the
          // column named amy.
          String myQuery = "UPDATE ports SET  amy='" + EscapeJet(ports1.Ami) + "',Https='" + EscapeJet(ports1.Https) + "',mySql='" + EscapeJet(ports1.MySql) + "',ssh='" + EscapeJet(ports1.Ssh) + "',smtp='" + EscapeJet(ports1.Smtp) + "'";
          db.update(myQuery);
      }

      public DataRow GetCurentPaswords()
      {

          // The values come back as stored, which is the output of Actions.EncryptString written
          // by updatePaswords. Callers must decode them themselves.
          return db.getData("SELECT * FROM [passwords]").Rows[0];

      }

      public void updatePaswords(ports ports1)
      {

          // Each value is encrypted first and then escaped, so the escaping applies to the
          // encrypted text. Smtp is not written here, unlike in updatePorts. There is no WHERE
          // clause, so all rows change.
          String myQuery = "UPDATE passwords SET  amy='" + EscapeJet(Actions.EncryptString(ports1.Ami)) + "',Https='" + EscapeJet(Actions.EncryptString(ports1.Https)) + "',mySql='" + EscapeJet(Actions.EncryptString(ports1.MySql)) + "',ssh='" + EscapeJet(Actions.EncryptString(ports1.Ssh)) + "'";
          db.update(myQuery);
      }

      public DataRow GetCurentUsers()
      {

          return db.getData("SELECT * FROM [users]").Rows[0];

      }

      public void updateUsers(ports ports1)
      {

          // Reuses the ports type as a carrier of one value per service. Like updatePorts, it has
          // no WHERE clause and omits Smtp.
          String myQuery = "UPDATE users SET  amy='" + EscapeJet(ports1.Ami) + "',Https='" + EscapeJet(ports1.Https) + "',mySql='" + EscapeJet(ports1.MySql) + "',ssh='" + EscapeJet(ports1.Ssh) + "'";
          db.update(myQuery);
      }



      public DataTable GetPhoneBook()
      {

          // Returns shared entries (private='no') plus the private entries owned by the current
          // user's Exten_fop2. A null extension is turned into '', which matches only owners
          // stored as empty text.
          return db.getDataFromMySql("SELECT * FROM visual_phonebook where private='no' or owner='" + EscapeMySql(Global.currentPrivilege.Exten_fop2!=null?Global.currentPrivilege.Exten_fop2:"" )+ "'", "asterisk", "visual_phonebook");

      }

      public DataTable GetPrivilege()
      {

          return db.getDataFromMySql("SELECT * FROM quadetro_Privilege", "asterisk", "quadetro_Privilege"); 


      }

      public DataTable GetBlocking_numbers()
      {

          return db.getDataFromMySql("SELECT * FROM quadetro_Blocking_numbers", "asterisk", "quadetro_Blocking_numbers"); 


      }

      public DataTable GetCurrentPrivilege()
      {

          // Reads the locally saved login row that updateCurebetPrivilege writes.
          return db.getData("SELECT * FROM Privlage");


      }

      //מערכות//
      public bool  globalComandsAsterisk(string comand)
      {
          // Runs any caller-supplied statement against the asterisk database. The result is true
          // whenever the call returns; a failure can only show up as an exception from the
          // connector.
          db.UpdateAndDeleteAndInsertToMySql(comand, "asterisk");
          return true;

      }

       public bool  globalComandsSimeclock(string comand)
      {
          // Same as globalComandsAsterisk, but against the timeclock database.
          db.UpdateAndDeleteAndInsertToMySql(comand, "timeclock");
          return true;


      }

       public bool EditPhoneBook(PhoneRecord phone)
       {
           // The owner is always reset to the current user's extension, whoever created the entry.
           // A Private value equal to the fixed label becomes private='no', and any other value,
           // including null, becomes 'yes'. The row is chosen by phone.Id.
           string sql = "UPDATE visual_phonebook SET  Company='" + EscapeMySql(phone.Company) + "',Firstname='" + EscapeMySql(phone.Firstname) + "',Lastname='" + EscapeMySql(phone.Lastname)
           + "',Owner='" + EscapeMySql(Global.currentPrivilege.Exten_fop2) + "',Phone1='" + EscapeMySql(phone.Phone1) + "',Phone2='" + EscapeMySql(phone.Phone2) + "',private='" + (phone.Private=="כללי"? "no":"yes") + "',mail='" + EscapeMySql(phone.Mail) + "' where ID=" + phone.Id;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool insertPhoneBook(PhoneRecord phone)
       {
           // Uses the same owner and Private-to-flag mapping as EditPhoneBook, so an inserted
           // entry belongs to the current user.
           String sql = "insert into visual_phonebook(Company,Firstname,Lastname,Owner,Phone1,Phone2,private,mail) values('"
            + EscapeMySql(phone.Company) + "','" + EscapeMySql(phone.Firstname) + "','" + EscapeMySql(phone.Lastname) + "','" + EscapeMySql(Global.currentPrivilege.Exten_fop2) + "','" + EscapeMySql(phone.Phone1)+ "','" + EscapeMySql(phone.Phone2)+ "','" + (phone.Private == "כללי" ? "no" : "yes") + "','" + EscapeMySql(phone.Mail) + "')";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool insertPrivilege(Privilege privlage)
       {
           // Booleans go in as 1/0. TimeForInCamingCall and QuestionnaireOrMesege are written
           // unquoted, so they must format as numeric literals. The column order here must match
           // the value order one for one.
           String sql = "insert into quadetro_Privilege(user,pass,extensions,exten_fop2,pas_fop2 ,UserForSms ,PasForSms ,fisical_ext ,IfThereIsWhatch ,Mail ,visual_Page ,TimeForInCamingCall, QuestionnaireOrMesege,CanAddGroups,IsAdmin) values('"
            + EscapeMySql(privlage.User) + "','" + EscapeMySql(privlage.Pass) + "','" + EscapeMySql(privlage.Extensions) + "','" + EscapeMySql(privlage.Exten_fop2) + "','" + EscapeMySql(privlage.Password_fop2) + "','" + EscapeMySql(privlage.UsrSms) + "','" + EscapeMySql(privlage.PassSms) + "','" + EscapeMySql(privlage.PhysicalExt) + "'," + (privlage.IfThereIsWhatch ? 1 : 0) + ",'" + EscapeMySql(privlage.Mail) + "','" + EscapeMySql(privlage.Visual_Page) + "'," + privlage.TimeForInCamingCall + "," + privlage.QuestionnaireOrMesege + "," + (privlage.CanAddGroups? 1 :0) + "," +(privlage.IsAdmin? 1:0)+")";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }
        
       public bool DeletePrivilege(int id)
       {
           String sql = "delete from quadetro_Privilege where ID=" + id;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       /// <summary>
       /// Overwrites every editable column of the row chosen by privlage.Id, so the object must
       /// carry all current values, not just the changed ones.
       /// </summary>
       public void updatePrivilege(Privilege privlage)
       {
           String sql = 
                       "UPDATE   quadetro_Privilege SET exten_fop2 =  '" + EscapeMySql(privlage.Exten_fop2)
                       + "',pas_fop2 =  '" + EscapeMySql(privlage.Password_fop2)
                       + "',fisical_ext =  '" + EscapeMySql(privlage.PhysicalExt)
                       + "',Mail =  '" + EscapeMySql(privlage.Mail)
                       + "',visual_Page =  '" + EscapeMySql(privlage.Visual_Page)
                       + "',IfThereIsWhatch =" + (privlage.IfThereIsWhatch ? 1 : 0)
                       + ",TimeForInCamingCall =  " + privlage.TimeForInCamingCall
                       + ",CanAddGroups =" + (privlage.CanAddGroups ? 1 : 0)
                       + ",IsAdmin =" + (privlage.IsAdmin? 1:0)
                       + ",user =  '" + EscapeMySql(privlage.User)
                       + "',pass =  '" + EscapeMySql(privlage.Pass)
                       + "',UserForSms =  '" + EscapeMySql(privlage.UsrSms)
                       + "',extensions='" + EscapeMySql(privlage.Extensions)
                       + "',PasForSms =  '" + EscapeMySql(privlage.PassSms)
                       + "',questionnaireOrMesege=" + privlage.QuestionnaireOrMesege

                       + " WHERE  ID =" + privlage.Id;

           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");


       }

       public void DeliteTimeClockInfo(String name, DateTime curentTime)
       {
           // The window starts at midnight of curentTime's date. For a call at 14:30 it spans
           // 00:00:00 to 23:59:59 of that same day, whatever the time of day passed in.
           double start =timeClockInfo.DateTimeToUnixTimestamp(curentTime.Date);
           double end =timeClockInfo.DateTimeToUnixTimestamp(new DateTime(curentTime.Year, curentTime.Month, curentTime.Day, 23, 59, 59));
           // Both bounds are inclusive, so every entry for that name on that day is removed. Only
           // exact name matches are deleted.
           String sql = "DELETE FROM info WHERE fullname = '" + EscapeMySql(name) + "' and timestamp>="+ start+" and timestamp<=" + end;
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");
       }

       public void AddTimeClockInfo(String name, DateTime curentTime, String inout)
       {
           double time = timeClockInfo.DateTimeToUnixTimestamp(curentTime);
           // The table is qualified as timeclock.info, and inout is back-quoted in the column
           // list, while the timestamp is the raw number from DateTimeToUnixTimestamp.
           String sql = "INSERT INTO  timeclock.info (fullname,`inout`,timestamp) VALUES('" + EscapeMySql(name) + "',  '" + EscapeMySql(inout) + "'," + time + ")";
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");
       }

       public void addBlockingNumbers(string number)
       {
           string sql = "INSERT INTO  quadetro_Blocking_numbers(number)  VALUES('" + EscapeMySql(number) + "')";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public void addLListBlockingNumbers(List<string> numbers)
       {
           // The base text ends with "VALUES" and no trailing space. That lets the loop tell the
           // first row from the rest.
           string sql = "INSERT INTO  quadetro_Blocking_numbers(number) VALUES";
           foreach (var strnumber in numbers)
           {
               // After the first item the text contains "VALUES (", so "VALUES " is found. For
               // ["1","2"] the result is "VALUES ('1' ),('2' )". An empty list sends the statement
               // with no rows after VALUES.
               if (sql.Contains("VALUES "))
               {
                   sql += ",('" + EscapeMySql(strnumber) + "' )";
               }
               else
               {
                   sql += " ('" + EscapeMySql(strnumber) + "' )";
               }

           }
           
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");

       }
       
       public void editBlockingNumbers(string number,int Id)
       {
           string sql = "update  quadetro_Blocking_numbers set number='"+EscapeMySql(number)+"' WHERE  id="+ Id;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public bool DeleteBlockingNumbers(string number)
       {
           // Matches by number value, not by id, so every row holding that number is removed.
           string sql = "delete from quadetro_Blocking_numbers where number='" + EscapeMySql(number) + "'";
           db.UpdateAndDeleteAndInsertToMySql(sql,"asterisk");
           return true;
       }

       public void updateCurebetPrivilege(string user, string pass, bool Chekd)
       {
           // Writes the local saved-login row. There is no WHERE clause, so all rows take these
           // values, and Chekd is stored as 1/0.
           string sql = "UPDATE  Privlage SET [user] =  '" + EscapeJet(user)+ "',pass =  '" + EscapeJet(pass)+ "',[Chekd] =" + (Chekd ? 1 : 0);
           
           db.update(sql);
       }

       public bool EditBiling(bilingDitaales biling,DateTime date)
       {
           // The stored text puts the time, on the 24-hour clock, before the date.
           string dateSaved = date.ToString("HH:mm:ss yyyy-MM-dd");
           // The row is found by ext, which is written unquoted. BilSec and Limit_amount_add are
           // inline numbers.
           string sql = "UPDATE quadetro_ext_limit SET  seconds=" + biling.BilSec + ",comment='" + EscapeMySql(biling.Comment) + "',dateUpdate='" + dateSaved + "',limit_amount_add= " + biling.Limit_amount_add + " where ext="+biling.Ext;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool EditBiling(bilingDitaales biling)
       {
           // ID is overwritten from biling.Id here. The row is still located by ext.
           string sql = "UPDATE quadetro_ext_limit SET  seconds=" + biling.BilSec + ",comment='" + EscapeMySql(biling.Comment) + "',limit_amount_add=" + biling.Limit_amount_add + ",ID='" + EscapeMySql(biling.Id) + "'";
           // An empty or null card leaves the stored num_card as it was. EditBilings instead sets
           // it to NULL.
           if (!String.IsNullOrEmpty(biling.Num_card))
           {
               sql += ",num_card='" + EscapeMySql(biling.Num_card) +"'";
           }
           sql += " where ext=" + biling.Ext;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool EditBilings(List<bilingDitaales> bilings)
       {
           // All updates are joined into one command text, separated by ';'. An empty list sends
           // an empty command.
           string sql = "";
           foreach (var biling in bilings)
           {
               sql += "UPDATE quadetro_ext_limit SET  seconds=" + biling.BilSec + ",comment='" + EscapeMySql(biling.Comment) + "',limit_amount_add=" + biling.Limit_amount_add + ",ID='" + EscapeMySql(biling.Id) + "'";
               // Unlike the single-row EditBiling, a missing card clears num_card to NULL, so a
               // batch edit always sets the card column.
               if (!String.IsNullOrEmpty(biling.Num_card))
               {
                   sql += ",num_card='" + EscapeMySql(biling.Num_card) + "'";
               }
               else
               {
                   sql += ",num_card=NULL";
               }
               sql += " where ext=" + biling.Ext;
               sql += ";";
           }
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool insertBiling(bilingDitaales biling)
       {
           // The column list and the values list are built in step. The two Num_card checks must
           // stay identical, or the column count and value count will differ.
           string sql = "insert into quadetro_ext_limit(ext,seconds,comment,limit_amount_add";

           if (!String.IsNullOrEmpty(biling.Num_card))
           {
               sql += "  ,num_card";
           }
            sql +=  ",ID) values(" + biling.Ext + "," + biling.BilSec + ",'" + EscapeMySql(biling.Comment) + "'," + biling.Limit_amount_add;
           if (!String.IsNullOrEmpty(biling.Num_card))
           {
               sql +=  ",'" + EscapeMySql(biling.Num_card) + "'";
           }
           sql += ",'" + EscapeMySql(biling.Id) + "')";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool insertBilings(List<bilingDitaales> bilings)
       {
           // Unlike insertBiling, num_card is always listed, and rows without a card get a literal
           // null. That keeps every tuple the same width in one multi-row insert.
           string sql = "insert into quadetro_ext_limit(ext,seconds,comment,limit_amount_add";
          
               sql += "  ,num_card";
           
           sql += ",ID) values";

           foreach (var biling in bilings)
           {
               string card;
               if (!String.IsNullOrEmpty(biling.Num_card))
               {
                   card = "'" + EscapeMySql(biling.Num_card) + "'";
               }
               else
               {
                   card = "null";
               }
               // Each tuple is followed by a comma, so after two rows the text ends "...(a),(b),".
               sql += "(" + biling.Ext + "," + biling.BilSec + ",'" + EscapeMySql(biling.Comment) + "'," + biling.Limit_amount_add + "," + card + ",'" + EscapeMySql(biling.Id) + "'),";
           }
           // The last comma in a non-empty batch is always that trailing one. Cutting there turns
           // "(a),(b)," into "(a),(b)".
           sql = sql.Substring(0, sql.LastIndexOf(','));
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool DeleteBiling(bilingDitaales biling)
       {
           // Removes every row with that ext, since ext is the only condition.
           string sql = "delete from quadetro_ext_limit where ext=" + biling.Ext ;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool DeleteBilings(List<bilingDitaales> bilings)
       {
           string sql = "delete from quadetro_ext_limit where ext in(";

           foreach (var biling in bilings)
           {
               // Only the first value follows the opening bracket directly, so [101,102] gives
               // "ext in(101,102)". An empty list gives "in()".
               if (sql.EndsWith("("))
               {
                   sql += biling.Ext;
               }else
               {
                   sql += ","+ biling.Ext;
               }
              
           }
           sql+=")";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }

       public bool DeletePhoneBook(PhoneRecord phone)
       {
           // Matches only on ID, so unlike the update, ownership by the current user is not
           // checked.
           string sql = "delete from visual_phonebook where ID=" +phone.Id ;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
           return true;
       }
        
       public bool UpdatesSetupDitales(SetupDitales setupDitales)
       {
           // Goes to the local store and returns the connector's own result, unlike the MySQL
           // edits, which always return true.
           string query = "UPDATE SetupDitales SET IP='" + EscapeJet(setupDitales.Ip) + "',Version='" + EscapeJet(setupDitales.Version) + "' where ID="+setupDitales.Id;

           return db.update(query);
       }

       public void UpdateCampnyDitalesGlobal(CampnyDitalesGlobal CampnyDitales)
       {
           // There is no WHERE clause, so every company row is overwritten. NumSecon is stored in
           // limit_Num_Price_minute, and NeadUserPas is stored as 1/0.
           string sql = "UPDATE quadetro_campny_details SET  NameCampny='" + EscapeMySql(CampnyDitales.NameCampny) + "',WhachAfterMe='" + EscapeMySql(CampnyDitales.WhachAfterMe) + "',NumOpenDoor='" + EscapeMySql(CampnyDitales.NumOpenDoor) + "', userAdministrator='" + EscapeMySql(CampnyDitales.UserAdministrator) + "',NumExtOpenDoor='" + EscapeMySql(CampnyDitales.NumExtOpenDoor) +  "',limit_amount_add=" + CampnyDitales.Limit_amount_add + ",limitMaximumMesege=" + CampnyDitales.LimitMaximumMesege + ",limit_User_fees='" + EscapeMySql(CampnyDitales.Limit_User_fees) + "',limitMailLoadVoice='" + EscapeMySql(CampnyDitales.LimitMailLoadVoice) + "',limitMailExceptionAlert='" + EscapeMySql(CampnyDitales.LimitMailExceptionAlert) + "',limit_Num_Price_minute=" + CampnyDitales.NumSecon + ",smtpPassword='" + EscapeMySql(CampnyDitales.SmtpPassword) + "',smtpServer='" + EscapeMySql(CampnyDitales.SmtpServer) + "',smtpUsername='" + EscapeMySql(CampnyDitales.SmtpUsername) + "',NeadUserPas=" + (CampnyDitales.NeadUserPas ? 1 : 0);
           
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public bool UpdatePhoneRecord(PhoneRecord PhonRecord)
       {

           // Goes through EditPhoneBook, so the owner is reset to the current user here too.
           return EditPhoneBook(PhonRecord);
       }
       
      public void InsertHistorys(history history)
      {
          string sql;
          String date;
          // DateOfSend is stored as text in the default ToString format of the running culture,
          // not a fixed pattern.
          date = history.DateOfSend.ToString();
          sql = "insert into quadetro_history( Phone, TextMesege,DateOfSend,UserId,MesorQu) values( '" + EscapeMySql(history.Phone) + "','" + EscapeMySql(history.TextMesege) + "','" + EscapeMySql(date) + "'," + Global.currentPrivilege.Id + ",'" + EscapeMySql(history.MesorQu)+ "')";
          db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
          }


       public DataTable GetIncamingCall(DateTime curentData)
       {
           String dateString = curentData.ToString("yyyy-MM-dd");
           // Calls to the current user's PhysicalExt on the given day. DATE(calldate) drops the
           // time, so the whole day matches.
           return db.getDataFromMySql("SELECT * FROM cdr where dst='" + EscapeMySql(Global.currentPrivilege.PhysicalExt) + "'and  DATE(calldate) = '" + dateString+"'", "asteriskcdrdb", "cdr");

       }


       public DataTable GetLimitHistory()
       {

           return db.getDataFromMySql(" SELECT * FROM quadetro_ext_limit_history", "asterisk", "quadetro_ext_limit_history");


       }

       public void insertLimitHistory(ext_limit_history history)
       {
           string sql;
           // Sum is written unquoted, while Date is stored as the escaped text the caller
           // supplies.
           sql = "insert into quadetro_ext_limit_history( date, student,sum,user) values( '" + EscapeMySql(history.Date) + "','" + EscapeMySql(history.Student) + "'," + history.Sum + ",'" + EscapeMySql(history.User) +  "')";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }


       public DataTable GetCall(DateTime currentData )
       {
           String dateString = currentData.ToString("yyyy-MM-dd");

           // src uses LIKE without wildcards, so it behaves as equality unless the extension
           // itself holds % or _. Either direction of a call on that day is returned.
           return db.getDataFromMySql("SELECT * FROM cdr where (src LIKE '" + EscapeMySql(Global.currentPrivilege.PhysicalExt) + "' or  dst='" + EscapeMySql(Global.currentPrivilege.PhysicalExt) + "' ) and  DATE(calldate) = '" + dateString + "'", "asteriskcdrdb", "cdr");

       }

       public DataTable getBilling()
       {
           return db.getDataFromMySql("SELECT * FROM quadetro_ext_limit", "asterisk", "quadetro_ext_limit");


       }

       public DataTable GetZmantguva(DateTime curentData)
       {

           // The range runs from the day's midnight to the next day's midnight. BETWEEN is
           // inclusive, so a call at exactly 00:00:00 of the next day is included too.
           string dateString = curentData.ToString("yyyy-MM-dd");

           // Keeps calls whose last application is one of the listed names. It drops destinations
           // starting with '*' unless a destination channel was recorded.
           string query =
               @"SELECT * FROM cdr where ((  lastapp LiKE  'Dial'  )  or (lastapp LiKE 'queue' ) or (lastapp LiKE 'AGI' ) or (lastapp LiKE 'hangup' ) or (lastapp LiKE 'busy' ) or (lastapp LiKE 'VoiceMail' ) or (lastapp LiKE 'BackGround' ) or (lastapp LiKE 'Playback')  or (lastapp LiKE 'System')) and " +
               " calldate between '" + dateString
               + "' and '" + curentData.AddDays(1).ToString("yyyy-MM-dd") + "' and (dst not like '*%' or LENGTH(dstchannel) > 0) ";

               // The extra filter applies only when the user's Visual_Page contains the marker
               // text. It then keeps answered calls of at least 15 billed seconds and unanswered
               // calls. The previous fragment ends with a space, so the AND joins cleanly. A null
               // Visual_Page makes Contains throw.
               if(Global.currentPrivilege.Visual_Page.Contains("Zaldarex")) 
               { 
                   query+="AND ((billsec>=15 AND disposition='ANSWERED') OR (disposition='NO ANSWER'))";
               }

               return db.getDataFromMySql(query, "asteriskcdrdb", "cdr");

       }


       public DataTable Getques()
       {

           return db.getDataFromMySql("SELECT * FROM queues_config", "asterisk", "queues_config");
       }

       public DataTable GetExtension()
       {

           // Sorting by length first puts digit strings in numeric order, so "99" comes before
           // "100".
           return db.getDataFromMySql("SELECT extension, name, password FROM users ORDER BY LENGTH(extension), extension", "asterisk", "users");
       }

       public DataTable GetUsersFortimeclock()
       {

           return db.getDataFromMySql("SELECT * FROM  employees", "timeclock", "employees");
       }

       public DataTable GetinfoFortimeclock()
       {

           // The order by name, then timestamp, groups each employee's punches in time order.
           return db.getDataFromMySql("SELECT * FROM info ORDER BY fullname, timestamp ", "timeclock", "info");
       }

       public DataTable GetComantFortimeclock()
       {

           return db.getDataFromMySql("SELECT * FROM  dateComant WHERE LENGTH(comant) > 0 ORDER BY fulname, date ", "timeclock", "dateComant");
       }

       public void insertOrUpdate(timeClockInfo info)
       {
           string sql;
           // The old comment for that user and date is always removed first. Passing an empty or
           // null comment therefore clears it.
           sql = "DELETE FROM dateComant WHERE fulName = '" + EscapeMySql(info.User.UserName) + "' and date='" + EscapeMySql(info.Date)+ "'";
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");

           // Only a non-empty comment is written back. After the delete, the ON DUPLICATE KEY
           // clause matters only if another row still holds the same key.
           if (info.Comant != null&&info.Comant.Length>0) {
           sql = "INSERT INTO dateComant (comant, date, fulName) VALUES('" + EscapeMySql(info.Comant) + "','" + EscapeMySql(info.Date) + "','" + EscapeMySql(info.User.UserName)
               + "') ON DUPLICATE KEY UPDATE comant=VALUES(comant), date=VALUES(date),fulName=VALUES(fulName)";
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");
           }
       }

       public DataTable GetGroupFortimeclock(int officeId)
       {

           // officeId is an int written inline, so no escaping is needed for the filter.
           return db.getDataFromMySql("SELECT * FROM groups where  officeid="+officeId, "timeclock", "groups");
       }

       public DataTable GetOficcesFortimeclock()
       {

           return db.getDataFromMySql("SELECT * FROM  offices", "timeclock", "offices");
       }

       public void UpdateUserForTimeClock(UserForTimeClock user)
       {
           
           // The row is found by empfullname, so the user name itself cannot be changed through
           // this method.
           string sql = "UPDATE   employees SET  employid =  " + user.Id +
                     ",email =  '" + EscapeMySql(user.Mail) +
                     "',groups =  '" + EscapeMySql(user.Group)+
                     "',office =  '" + EscapeMySql(user.Office)+
                     "',StandardHours =  " + user.StandardHours;
                     // The password column is touched only when a new password is given. It is
                     // stored as the UnixCrypt hash with the fixed salt string, never as the plain
                     // text.
                     if (!String.IsNullOrEmpty(user.Pasword))
                     {
                         sql += ",employee_passwd='" + EscapeMySql(UnixCrypt.Crypt("xy;((", user.Pasword))+"'";
                     }
                     sql += " WHERE empfullname='" + EscapeMySql(user.UserName)+"'";
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");
       }

       public void DeleteUserForTimeClock(UserForTimeClock user)
       {

           string sql = "delete from employees where empfullname='" + EscapeMySql(user.UserName)
                     + "'";
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");
       }
       
       public void InsertUserForTimeClock(UserForTimeClock user)
       {
           // A password is hashed with UnixCrypt, as in UpdateUserForTimeClock; an empty one is
           // written as given.
           String sql = "insert into employees(empfullname,email,groups,office,StandardHours,employid,employee_passwd) values( '" + EscapeMySql(user.UserName) + "','" + EscapeMySql(user.Mail) + "','" + EscapeMySql(user.Group) + "','" + EscapeMySql(user.Office) + "'," + user.StandardHours + "," + user.Id + ",'" + EscapeMySql(String.IsNullOrEmpty(user.Pasword) ? user.Pasword : UnixCrypt.Crypt("xy;((", user.Pasword)) + "')";
           db.UpdateAndDeleteAndInsertToMySql(sql, "timeclock");
       }

       public void UpdateExtnshion(String Name, String Password,string extension)
       {
           // Updates the extension row matched as text, and writes name and password as given,
           // without hashing.
           String sql = "UPDATE users SET  name='" + EscapeMySql(Name) + "', password='" + EscapeMySql(Password) + "' where extension='" + EscapeMySql(extension) + "'";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }
      public void UpdateExtnshions(List<User> users)
       {
           string  sql="";
           foreach (var user in users )
	{
            // Statements are joined with ';' into one command, so the whole list goes in a single
            // call. An empty list sends an empty command.
            sql+= "UPDATE users SET  name='" + EscapeMySql(user.Name) + "', password='" + EscapeMySql(user.Password) + "' where extension='" + EscapeMySql(user.Extension) + "'";
            sql +=";";
	}
          
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }


       public DataTable GetOutZmantguva(DateTime curentData)
       {
           String dateString = curentData.ToString("yyyy-MM-dd");

           // A narrower version of GetZmantguva: only Dial and queue calls, matched on the date
           // part of calldate, with no destination or user filter.
           return db.getDataFromMySql("SELECT * FROM cdr where ((  lastapp LiKE  'Dial'  )  or (lastapp LiKE 'queue' )) and DATE(calldate)  = '" + dateString + "'  ", "asteriskcdrdb", "cdr");

       }

       public DataTable GetFilterReport()
       {

           return db.getDataFromMySql("SELECT * FROM quadetro_Filters", "asterisk", "quadetro_Filters");
       }

       public DataTable GetDistributingReports()
       {



           // Scoped to the current user, like the ControlQues methods below.
           return db.getDataFromMySql("SELECT * FROM quadetro_DistributingReports where UserId="+Global.currentPrivilege.Id, "asterisk", "quadetro_DistributingReports");
       }

       public DataTable GetControlExtensions()
       {
            return db.getDataFromMySql("SELECT * FROM quadetro_ControlQues where UserId="+Global.currentPrivilege.Id, "asterisk", "quadetro_ControlQues");
       }

       public void InsertControlExtensions( string timeSend,string phon,int queId , string fromTime,string totime,string mail)
      {
          // UserId is taken from the current user, not passed in, so every new entry belongs to
          // whoever is logged in.
          db.UpdateAndDeleteAndInsertToMySql("insert into quadetro_ControlQues(timeSend,phon,queId,fromTime,toTime,UserId,mail) values('" + EscapeMySql(timeSend) + "','" + EscapeMySql(phon) + "'," + queId +",'" + EscapeMySql(fromTime) + "','" + EscapeMySql(totime) + "',"+Global.currentPrivilege.Id+",'"+EscapeMySql(mail)+"')", "asterisk");
      }

       public void updateControlExtensions(string timeSend, string phon, int queId, int id,string fromTime,string totime,string mail)
       {
           // The id together with UserId limits the change to the current user's own row. A
           // foreign id updates nothing.
           db.UpdateAndDeleteAndInsertToMySql("UPDATE quadetro_ControlQues SET  timeSend='" + EscapeMySql(timeSend) + "',queId='" + queId + "',phon='" + EscapeMySql(phon) + "',fromTime='" + EscapeMySql(fromTime) + "',totime='" + EscapeMySql(totime) + "',mail='"+EscapeMySql(mail)+"' where id=" + id + " AND UserId=" + Global.currentPrivilege.Id, "asterisk");
       }

       public void DeliteControlExtensions( int id)
       {
           // Deletes only when the row also belongs to the current user.
           db.UpdateAndDeleteAndInsertToMySql("delete from quadetro_ControlQues where ID=" + id + " and UserId=" + Global.currentPrivilege.Id, "asterisk");
       }

       public void DeliteDistributingReports(int id)
       {
           // The same owner check as DeliteControlExtensions.
           db.UpdateAndDeleteAndInsertToMySql("delete from quadetro_DistributingReports where ID=" + id + " and UserId=" + Global.currentPrivilege.Id , "asterisk");
       }

       public void InsertDistributingReports( string RangeMinuts,int  filterId, string Email,int frequency,bool active)
       {
           // active is stored as 1/0, and frequency and filterId are inline numbers.
           db.UpdateAndDeleteAndInsertToMySql("insert into quadetro_DistributingReports(timeSend,filterId,email,frequency,UserId,active) values( '" + EscapeMySql(RangeMinuts) + "'," + filterId + ",'" + EscapeMySql(Email) + "',"+frequency+"," + Global.currentPrivilege.Id + ","+(active?1:0)+")", "asterisk");
       }

       public void updateDistributingReports(string RangeMinuts, int filterId, string Email, int id, int frequency, bool active)
       {
           // filterId is written quoted, though it is an int, and the owner check is kept.
           db.UpdateAndDeleteAndInsertToMySql("UPDATE quadetro_DistributingReports SET  timeSend='" + EscapeMySql(RangeMinuts) + "',filterId='" + filterId + "',Email='" + EscapeMySql(Email) + "',frequency=" + frequency + ",active="+(active? 1 :0)+" where ID=" + id + " and UserId=" + Global.currentPrivilege.Id , "asterisk");
       }

       public void updateDistributingReportsDateSend( DateTime send, int id)
       {
           string dateSave = send.ToString("yyyy-MM-dd");
           // Only the date part is stored. Unlike the other DistributingReports edits, this one is
           // not limited to the current user's rows.
           db.UpdateAndDeleteAndInsertToMySql("UPDATE quadetro_DistributingReports SET  last_date_send='" + dateSave + "' where ID=" + id, "asterisk");
       }

       public void InsertFilterReport( string Name, string Query, int kindOfFilter)
       {
           db.UpdateAndDeleteAndInsertToMySql("insert into quadetro_Filters(Name,Query,kindOfFilter) values( '" + EscapeMySql(Name) + "','" + EscapeMySql(Query) + "'," + kindOfFilter + ")", "asterisk");
       }

       public void InsertSetupDitales(SetupDitales setupDitales)
       {
         
           string sql = "insert into SetupDitales( IP,Version) values( '" + EscapeJet(setupDitales.Ip) + "','" + EscapeJet(setupDitales.Version) + "')";
              // Goes to the local store through insert, so EscapeJet is used rather than
              // EscapeMySql.
              db.insert(sql);
       }

       public  void InsertTelephonBoockGroup(telphonRecordGroups group)
       {
           string sql;
           sql = "insert into quadetro_phonBoock_groups(name) values( '" + EscapeMySql(group.Name) + "')";
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public void UpdateTelephonBoockGroup(telphonRecordGroups group)
       {
           string sql;
           sql = "UPDATE quadetro_phonBoock_groups SET  name='" + EscapeMySql(group.Name) + "' where ID=" + group.Id;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public DataTable GetTelephonBoockGroup()
       {

           string sql = "select * from quadetro_phonBoock_groups";
           return db.getDataFromMySql(sql, "asterisk", "quadetro_phonBoock_groups");
       }

       public  void DeleteTelephonBoockGroup(telphonRecordGroups group)
       {
       
          // Removes the group row only; other tables are not touched here.
          string sql = "delete  from quadetro_phonBoock_groups where ID=" + group.Id;
              
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public void InsertCampnyGlobal(CampnyDitalesGlobal campnyDitales)
       {
           string sql;
           // Writes only a subset of the columns that UpdateCampnyDitalesGlobal sets. Limit fields
           // and alert mail addresses are left to the table's defaults.
           sql = "insert into quadetro_campny_details( NameCampny,WhachAfterMe,NumOpenDoor,NumExtOpenDoor,limit_Num_Price_minute,neadUserPas,smtpUsername,smtpServer,smtpPassword) values( '" + EscapeMySql(campnyDitales.NameCampny) + "','" + EscapeMySql(campnyDitales.WhachAfterMe) + "','" + EscapeMySql(campnyDitales.NumOpenDoor) + "','" + EscapeMySql(campnyDitales.NumExtOpenDoor) + "'," + campnyDitales.NumSecon +","+ (campnyDitales.NeadUserPas ? 1:0)+",'"+EscapeMySql(campnyDitales.SmtpUsername)+"','"+EscapeMySql(campnyDitales.SmtpServer)+"','"+EscapeMySql(campnyDitales.SmtpPassword)+"')";

           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public  void InsertTemplate(Templatee template)
       {
           string sql;
          sql = "insert into quadetro_Templates( TextTemplate) values( '" + EscapeMySql(template.TextTemplate) + "')";
             db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

     

       public void updateTemplate(Templatee template)
       {
           string sql = "UPDATE quadetro_Templates SET  TextTemplate='" + EscapeMySql(template.TextTemplate) + "' where ID=" + template.Id;
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public  void DeliteTemplate(Templatee template)
       {
       
           string sql = "delete from  quadetro_Templates where ID=" + template.Id;
              
           db.UpdateAndDeleteAndInsertToMySql(sql, "asterisk");
       }

       public void createTimeClock()
       {
               string sql= "CREATE DATABASE IF NOT EXISTS `timeclock`" ;
               // No database is named, since the target is the database being created. IF NOT
               // EXISTS makes repeat calls harmless.
               db.UpdateAndDeleteAndInsertToMySql(sql, "");
           
       }

       public void CreateCdrTable()
       {
           // Builds the local day cache. Cdr holds the call details, and CdrDates records which
           // days have been cached. Each table gets an index on its Date column for the day-range
           // lookups below.
           string sql = @"CREATE TABLE Cdr 
                    ([Number] Text, ExtsNotAns Text, Src Text, SrcName Text, Dst Text, 
                    bilSec int, DurationTillAns int, InOut Text, Duration int, [Date] DateTime, Answer Text, 
                    Que Text, Did Text, Outbound_Cnum Text, dstName Text, Recordingfile VarChar (255));";

           db.update(sql);

           sql = "CREATE INDEX idxDate ON Cdr ([Date]);";
           db.update(sql);

           sql = @"CREATE TABLE CdrDates 
                    ([Date] DateTime);";

           db.update(sql);

           sql = "CREATE INDEX idxDate ON CdrDates ([Date]);";
           db.update(sql);
       }

        public void InsertIntoCdrTable(List<ResponseTimeDetails> responseList)
        {
            // An empty list changes nothing. Otherwise the day of the first item is cleared before
            // inserting, so the list is expected to hold a single day's calls.
            if (responseList.Count > 0)
            {
                DeleteFromCdrTable(responseList[0].Date);
                db.insertCdr(responseList);
            }
        }

        public List<ResponseTimeDetails> SelectFromCdrTable(DateTime date)
        {
            List<ResponseTimeDetails> responseList = new List<ResponseTimeDetails>();

            //check if there is information in the date
            string sql = "";
            
             // The cache is trusted only if CdrDates marks the day. Without that mark, an empty
             // list is returned even if Cdr has rows for it.
             sql = "SELECT [Date] FROM CdrDates WHERE [Date] BETWEEN #" + date.ToString("yyyy-MM-dd") + "# AND #" + date.ToString("yyyy-MM-dd 23:59:59") + "#";
            

            DataTable dt = db.getData(sql);
            if (dt != null && dt.Rows.Count > 0)
            {

                 // The range runs from midnight to 23:59:59 in Jet #date# literals, so the whole
                 // day is covered.
                 sql = @"SELECT * FROM Cdr 
                    WHERE [Date] BETWEEN #" + date.ToString("yyyy-MM-dd") + "# AND #" + date.ToString("yyyy-MM-dd 23:59:59") + "#";
                 
            
                DataTable dataTable = db.getData(sql);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    ResponseTimeDetails tempDetails;

                    foreach (DataRow row in dataTable.Rows)
                    {
                        tempDetails = new ResponseTimeDetails();
                        tempDetails.Number = row["Number"].ToString();
                        tempDetails.ExtsNotAns = row["ExtsNotAns"].ToString();
                        tempDetails.Src = row["Src"].ToString();
                        tempDetails.SrcName = row["SrcName"].ToString();
                        tempDetails.Dst = row["Dst"].ToString();
                        // Each numeric column must hold a parseable value; a null or empty cell
                        // makes int.Parse throw.
                        tempDetails.BilSec = int.Parse(row["BilSec"].ToString());
                        tempDetails.DurationTillAns = int.Parse(row["DurationTillAns"].ToString());
                        tempDetails.InOut = row["InOut"].ToString();
                        tempDetails.Duration = int.Parse(row["Duration"].ToString());
                        tempDetails.Date = DateTime.Parse(row["Date"].ToString());
                        tempDetails.Answer = row["Answer"].ToString();
                        // Que is stored as "x||y" and split at the first "||", so "x||y" gives
                        // Que("x","y"). An empty value gives a default Que. A non-empty value
                        // without "||" makes Substring throw.
                        tempDetails.Que = row["Que"].ToString().Length > 0? new Que(row["Que"].ToString().Substring(0, row["Que"].ToString().IndexOf("||")), row["Que"].ToString().Substring(row["Que"].ToString().IndexOf("||") + 2, row["Que"].ToString().Length - (row["Que"].ToString().IndexOf("||") + 2))) : new Que();
                        tempDetails.Did = row["Did"].ToString();
                        tempDetails.Outbound_cnum = row["Outbound_cnum"].ToString();
                        tempDetails.DstName = row["DstName"].ToString();
                        tempDetails.Recordingfile = row["Recordingfile"].ToString();

                        responseList.Add(tempDetails);
                    }
                }
            }

            return responseList;
        }

        public bool GetIsDateInCdrTable(DateTime date)
        {
            // The same day check that SelectFromCdrTable runs before loading rows.
            string sql = "SELECT [Date] FROM CdrDates WHERE [Date] BETWEEN #" + date.ToString("yyyy-MM-dd") + "# AND #" + date.ToString("yyyy-MM-dd 23:59:59") + "#";
            DataTable dt = db.getData(sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        public void DeleteFromCdrTable(DateTime date)
        {
            // DateValue compares only the date part, so every row of that day goes, whatever its
            // time.
            string sql = @"DELETE FROM Cdr 
                           WHERE DateValue([date]) = DateValue('" + date.ToString("yyyy-MM-dd") + "')";

            db.update(sql);
        }
        public void DropCdrTable(bool showMessage = false)
        {
            // Both cache tables are dropped. CreateCdrTable must run again before the cache can be
            // used.
            string sql = "DROP TABLE Cdr;";
            db.update(sql);

            sql = "DROP TABLE CdrDates;";
            db.update(sql);

            string fullPath = "";
            string backupsFullPath = "";

            // The compact step takes Jet connection strings, while the file steps below need plain
            // paths, so each file is named both ways.
            fullPath = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles\\db.mdb;";
            backupsFullPath = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles\\db2.mdb;";

            string FullPathOriginal = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles\\db.mdb";
            string FullPathToBackUp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\QuadetroDialFiles\\db2.mdb";

            try
            {
                // compacting
                JRO.JetEngine engine = (JRO.JetEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("DE88C160-FF2C-11D1-BB6F-00C04FAE22DA")));
                // The compacted copy is written to db2.mdb first. Only then is db.mdb replaced, so
                // the original stays in place if compacting fails.
                engine.CompactDatabase(fullPath, backupsFullPath);

                // delete original
                File.Delete(FullPathOriginal);

                // rename backup to original
                File.Move(FullPathToBackUp, FullPathOriginal);

                // Success is reported only when asked. Silent callers get no sign either way.
                if (showMessage)
                {
                    MessageBox.Show("ניקוי מטמון בוצע בהצלחה");
                }
            }
            catch (Exception er)
            {
                // Any failure, whether creating the engine, compacting, deleting or moving, lands
                // here. Without showMessage it is swallowed.
                if (showMessage)
                {
                    MessageBox.Show(er.Message, "ניקוי מטמון נכשל");
                }
            }
        }
    }
}
