/*
 * Runs SQL against a Jet database file through one shared OleDb connection, and against MySQL
 * through connections built for each call from the server, port, user and password in Global.
 * createConnection must run first, because the shared connection starts with no connection string.
 * Each OleDb method opens the shared connection, runs its statement, closes it again and replaces
 * the command or adapter field. Failures become null or false, or a message box, and are never
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using @global;

namespace WpfApplication3.global
{
	public class DatabaseConnector
	{
		public void createConnection(string dbname)
		{
			// The file path is appended as it is. Read-write mode lets the update, insert and
			// delete methods write through the same connection that getData reads from.
			this.connection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Mode=ReadWrite;Data Source=" + dbname;
		}

		/// <summary>
		/// Returns the filled table, or null on any failure, including bad SQL or an unset
		/// connection string, so callers must check for null before reading rows.
		/// </summary>
		public DataTable getData(string sql)
		{
			DataTable result;
			try
			{
				DataTable dataTable = new DataTable();
				// The adapter field is replaced on each call, so it only ever holds the last
				// query.
				this.adapter = new OleDbDataAdapter(sql, this.connection);
				this.connection.Open();
				this.adapter.Fill(dataTable);
				this.connection.Close();
				result = dataTable;
			}
			catch (Exception)
			{
				// Closing here leaves the shared connection closed after a failure, so the next
				// method's Open does not meet an already open connection.
				this.connection.Close();
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when at least one row changed. A valid statement that matches no rows
		/// returns false, just as an error does.
		/// </summary>
		public bool update(string sql)
		{
			bool result;
			try
			{
				this.connection.Open();
				this.command = new OleDbCommand(sql, this.connection);
				int rowsAffected = this.command.ExecuteNonQuery();
				this.connection.Close();
				result = rowsAffected > 0;
			}
			catch
			{
				this.connection.Close();
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Same open, execute and close pattern as update: true means the statement reported at
		/// least one affected row.
		/// </summary>
		public bool insert(string sql)
		{
			bool result;
			try
			{
				this.connection.Open();
				this.command = new OleDbCommand(sql, this.connection);
				bool inserted = this.command.ExecuteNonQuery() > 0;
				this.connection.Close();
				result = inserted;
			}
			catch
			{
				this.connection.Close();
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Writes every record to Cdr through one parameterized command, then adds one CdrDates
		/// row. Returns false on an empty list, on any failure, or when fewer rows were reported
		/// than records given.
		/// </summary>
		public bool insertCdr(List<ResponseTimeDetails> responseList)
		{
			bool result;
			try
			{
				this.command = new OleDbCommand();
				this.command.Connection = this.connection;
				// OleDb binds the ? markers by position, not by name, so the order of the
				// Parameters.Add calls below must match this column list exactly.
				this.command.CommandText="INSERT INTO Cdr \r\n                        ([Number], ExtsNotAns, Src, SrcName, Dst, ";
				this.command.CommandText = command.CommandText + "\r\n                        bilSec, DurationTillAns, InOut, Duration, [Date], Answer, \r\n                       ";
				this.command.CommandText =command.CommandText +" Que, Did, Outbound_Cnum, dstName, Recordingfile) \r\n                        VALUES (?, ?, ?, ?, ?,  ";
				this.command.CommandText = command.CommandText + "? ,  ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				this.command.Parameters.Add("[Number]", OleDbType.Char, 50);
				this.command.Parameters.Add("ExtsNotAns", OleDbType.Char, 50);
				this.command.Parameters.Add("Src", OleDbType.Char, 50);
				this.command.Parameters.Add("SrcName", OleDbType.Char, 50);
				this.command.Parameters.Add("Dst", OleDbType.Char, 50);
				this.command.Parameters.Add("bilSec", OleDbType.Integer);
				this.command.Parameters.Add("DurationTillAns", OleDbType.Integer);
				this.command.Parameters.Add("InOut", OleDbType.Char, 50);
				this.command.Parameters.Add("Duration", OleDbType.Integer);
				this.command.Parameters.Add("[Date]", OleDbType.Date);
				this.command.Parameters.Add("Answer", OleDbType.Char, 50);
				this.command.Parameters.Add("Que", OleDbType.Char, 50);
				this.command.Parameters.Add("Did", OleDbType.Char, 50);
				this.command.Parameters.Add("Outbound_Cnum", OleDbType.Char, 50);
				this.command.Parameters.Add("dstName", OleDbType.Char, 50);
				this.command.Parameters.Add("Recordingfile", OleDbType.Char, 255);
				int inserted = 0;
				// The connection stays open for the whole loop and only the parameter values
				// change between rows. Rows inserted before a failure are not rolled back.
				this.connection.Open();
				foreach (var responseTimeDetails in responseList)
				{
					// The values are bound as parameters, so they are stored as they are. A null
					// Number, Src or other string field has no value to bind: the insert throws,
					// and the whole batch then returns false.
					this.command.Parameters[0].Value = responseTimeDetails.Number;
					// Only ExtsNotAns is turned from null into an empty string. The other string
					// fields are bound as they come.
					this.command.Parameters[1].Value = ((responseTimeDetails.ExtsNotAns != null) ? responseTimeDetails.ExtsNotAns : "");
					this.command.Parameters[2].Value = responseTimeDetails.Src;
					this.command.Parameters[3].Value = responseTimeDetails.SrcName;
					this.command.Parameters[4].Value = responseTimeDetails.Dst;
					this.command.Parameters[5].Value = responseTimeDetails.BilSec;
					this.command.Parameters[6].Value = responseTimeDetails.DurationTillAns;
					this.command.Parameters[7].Value = responseTimeDetails.InOut;
					this.command.Parameters[8].Value = responseTimeDetails.Duration;
					this.command.Parameters[9].Value = responseTimeDetails.Date;
					this.command.Parameters[10].Value = responseTimeDetails.Answer;
					// The queue is stored as name and number joined by "||". Name Sales and number
					// 600 give "Sales||600". A missing queue or an empty number stores an empty
					// string.
					this.command.Parameters[11].Value = ((responseTimeDetails.Que != null && responseTimeDetails.Que.Number != null && responseTimeDetails.Que.Number.Length > 0) ? (responseTimeDetails.Que.Name + "||" + responseTimeDetails.Que.Number) : "");
					this.command.Parameters[12].Value = responseTimeDetails.Did;
					this.command.Parameters[13].Value = responseTimeDetails.Outbound_cnum;
					this.command.Parameters[14].Value = responseTimeDetails.DstName;
					this.command.Parameters[15].Value = responseTimeDetails.Recordingfile;
					// Each insert normally reports 1, so after the loop the total can be compared
					// with the list size.
					inserted += this.command.ExecuteNonQuery();
				}
				this.connection.Close();
				// CdrDates gets a single row, taken from the first record's date only, as text
				// such as 2024-03-05.
				if (inserted == responseList.Count && responseList.Count > 0)
				{
					this.connection.Open();
					this.command = new OleDbCommand();
					this.command.Connection = this.connection;
					this.command.CommandText = "INSERT INTO CdrDates ([Date]) VALUES (?)";
					this.command.Parameters.Add("[Date]", OleDbType.VarWChar, 50).Value = responseList[0].Date.ToString("yyyy-MM-dd");
					this.command.ExecuteNonQuery();
					this.connection.Close();
					result = true;
				}
				else
				{
					result = false;
				}
			}
			catch (Exception ex)
			{
				// Any failure in either insert shows its message to the user and returns false.
				this.connection.Close();
				System.Windows.MessageBox.Show(ex.Message);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Each call builds a fresh connection string with a 180 second command timeout. Convert
		/// Zero Datetime turns zero dates into DateTime.MinValue instead of failing.
		/// </summary>
		public DataTable getDataFromMySql(string stm, string DatabaseName, string tableName)
		{
			try
			{
				string server = Global.setupDetails.Ip;
				string port = Global.curentPorts.MySql;
				string uid = Global.curentUsers.MySql;
				string password = Global.curentPaswords.MySql;
				string connectionString = "SERVER=" + server + ";DATABASE=" + DatabaseName + ";UID=" + uid + ";PASSWORD=" + password + ";PORT=" + port + ";default command timeout=180;Convert Zero Datetime=True;";
				MySqlConnection mySqlConnection = new MySqlConnection(connectionString);
				mySqlConnection.CreateCommand();
				// Given the connection string, the adapter opens and closes its own connection
				// while filling.
				MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(stm, connectionString);
				DataSet dataSet = new DataSet();
				mySqlDataAdapter.Fill(dataSet, tableName);
				mySqlConnection.Close();
				// The table is looked up by the name passed to Fill.
				return dataSet.Tables[tableName];
			}
			catch (Exception ex)
			{
				// On failure the message is shown and the method falls through to return null.
				this.connection.Close();
				System.Windows.MessageBox.Show(ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Runs the statement and drains the reader so that every result is consumed. An empty
		/// database name connects without selecting a database. An error is shown in a message box
		/// and not thrown.
		/// </summary>
		public void UpdateAndDeleteAndInsertToMySql(string stm, string DatabaseName)
		{
			string server = Global.setupDetails.Ip;
			string port = Global.curentPorts.MySql;
			string uid = Global.curentUsers.MySql;
			string password = Global.curentPaswords.MySql;
			string connectionString;
			// With an empty name the string has no DATABASE key, so the statement must name its
			// database itself.
			if (DatabaseName == "")
			{
				connectionString = "SERVER=" + server + ";UID=" + uid + ";PASSWORD=" + password + ";PORT=" + port + ";default command timeout=60;";
			}
			else
			{
				connectionString = "SERVER=" + server + ";DATABASE=" + DatabaseName + ";UID=" + uid + ";PASSWORD=" + password + ";PORT=" + port + ";default command timeout=60;";
			}
		
			MySqlConnection mySqlConnection = new MySqlConnection(connectionString);
			MySqlCommand mySqlCommand = new MySqlCommand(stm, mySqlConnection);
		
			try
			{
				mySqlConnection.Open();
				MySqlDataReader mySqlDataReader = mySqlCommand.ExecuteReader();
				// Rows are read and discarded; the loop only advances the reader.
				while (mySqlDataReader.Read())
				{
				}
				mySqlConnection.Close();
			}
			catch(Exception ex)
			{
			    // Failures are shown to the user, and the caller gets no signal of them.
			    mySqlConnection.Close();
			    System.Windows.MessageBox.Show(ex.Message);
			}
		
		}

		/// <summary>
		/// Same as update: true only when at least one row was affected; errors and zero matches
		/// both give false.
		/// </summary>
		public bool Delite(string sql)
		{
			bool result;
			try
			{
				this.connection.Open();
				this.command = new OleDbCommand(sql, this.connection);
				bool deleted = this.command.ExecuteNonQuery() > 0;
				this.connection.Close();
				result = deleted;
			}
			catch
			{
				this.connection.Close();
				result = false;
			}
			return result;
		}

		public void closeConnection()
		{
			this.connection.Close();
		}

		private OleDbDataAdapter adapter;

		/// <summary>
		/// Shared by every OleDb method; its connection string comes only from createConnection.
		/// </summary>
		private OleDbConnection connection = new OleDbConnection();

		/// <summary>
		/// Replaced by each update, insert and delete call, so it holds whichever statement ran
		/// last.
		/// </summary>
		private OleDbCommand command = new OleDbCommand();
	}
}
