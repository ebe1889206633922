/*
 * Holds one message record (phone, text, send time and a mesorQu value) and builds a list of them
 * from a DataTable. ConvertFromTblToHistory reads every column by name, so the table must have
 * Phone, ID, TextMesege, DateOfSend and mesorQu columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfApplication3.@global;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Data;

namespace WpfApplication3.@global
{
    public class history
    {
        int id;
        string phone;
        string textMesege;
        DateTime dateOfSend;
        string mesorQu;
        public int Id { get => id; set => id = value; }
        public string Phone { get => phone; set => phone = value; }
        public string TextMesege { get => textMesege; set => textMesege = value; }
        public DateTime DateOfSend { get => dateOfSend; set => dateOfSend = value; }
        public string MesorQu
        {
            get => mesorQu;
            set => mesorQu = value;
        }

        public history()
        {
        }
        /// <summary>
        /// Id keeps its default of 0 here; only ConvertFromTblToHistory fills it, from the ID
        /// column.
        /// </summary>
        public history(string phone, string textMesege, DateTime dateOfSend,string mesorQu)
        {
          
            DateOfSend = dateOfSend;
            this.phone = phone;
            this.textMesege = textMesege;
            this.mesorQu = mesorQu;
        }
        /// <summary>
        /// Appends one history per row in row order and fills it through Last(). An empty table
        /// yields an empty list. int.Parse throws on a non-numeric ID, which aborts the whole
        /// conversion.
        /// </summary>
        public static List<history> ConvertFromTblToHistory(DataTable dt)
        {
            List<history> histories = new List<history>();
            foreach (DataRow dataRow in dt.Rows)
            {
                histories.Add(new history());
                histories.Last().Phone = dataRow["Phone"].ToString();
                histories.Last().Id = int.Parse(dataRow["ID"].ToString());
                histories.Last().TextMesege = dataRow["TextMesege"].ToString();
                DateTime fallback = new DateTime(1993, 9, 13);
                // A value that does not parse, including the empty string that ToString gives for
                // DBNull, gets the fixed fallback date instead of throwing.
                if (DateTime.TryParse(dataRow["DateOfSend"].ToString(), out _))
                {
                    histories.Last().DateOfSend = DateTime.Parse(dataRow["DateOfSend"].ToString());
                }
                else
                {
                    histories.Last().DateOfSend = fallback;
                }
                histories.Last().mesorQu = dataRow["mesorQu"].ToString();
            }
            return histories;
        }

     
    }
}
