/*
 * Holds one control-extension row for data binding: a queue, a phone, a mail address, a send time
 * and a from and to time window. ConvertFromTblControlExtensions turns table rows into these
 * objects and resolves each queue through Global.ques by its queId. Every property except Id
 * raises PropertyChanged when set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;

namespace global
{
	public class ControlExtensions : INotifyPropertyChanged
	{
		/// <summary>
		/// Each row must have the columns queId, phon, timeSend, ID, fromTime, toTime and mail. A
		/// value that fails to parse throws, and so does a queId with no match in Global.ques,
		/// because FirstOrDefault then yields null.
		/// </summary>
		public static List<ControlExtensions> ConvertFromTblControlExtensions(DataTable dt)
		{
			var list = new List<ControlExtensions>();
			foreach (DataRow dataRow in dt.Rows)
			{
				list.Add(new ControlExtensions());
				list.Last().Que = new Que();
				// A new Que gets the matched queue's name and number, so editing it does not
				// change the entry in Global.ques.
				list.Last().Que.Name = Global.ques.Where(x => x.Number == dataRow["queId"].ToString()).FirstOrDefault().Name;
				list.Last().Que.Number = Global.ques.Where(x => x.Number == dataRow["queId"].ToString()).FirstOrDefault().Number;
				list.Last().phon = dataRow["phon"].ToString();
				// TimeSpan.Parse expects text such as 08:30:00.
				list.Last().timeSend = TimeSpan.Parse(dataRow["timeSend"].ToString());
				list.Last().id = int.Parse(dataRow["ID"].ToString());
				list.Last().fromTime = DateTime.Parse(dataRow["fromTime"].ToString());
				list.Last().toTime = DateTime.Parse(dataRow["toTime"].ToString());
				list.Last().Mail = dataRow["mail"].ToString();
			}
			return list;
		}

		/// <summary>
		/// The only setter that raises no change notification.
		/// </summary>
		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public Que Que
		{
			get
			{
				return this.que;
			}
			set
			{
				this.que = value;
				this.RaisePropertyChanged("Que");
			}
		}

		public string Phon
		{
			get
			{
				return this.phon;
			}
			set
			{
				this.phon = value;
				this.RaisePropertyChanged("Phon");
			}
		}

		public string Mail
		{
			get
			{
				return this.mail;
			}
			set
			{
				this.mail = value;
				this.RaisePropertyChanged("Mail");
			}
		}

		public TimeSpan TimeSend
		{
			get
			{
				return this.timeSend;
			}
			set
			{
				this.timeSend = value;
				this.RaisePropertyChanged("TimeSend");
			}
		}

		public DateTime FromTime
		{
			get
			{
				return this.fromTime;
			}
			set
			{
				this.fromTime = value;
				this.RaisePropertyChanged("FromTime");
			}
		}

		public DateTime ToTime
		{
			get
			{
				return this.toTime;
			}
			set
			{
				this.toTime = value;
				this.RaisePropertyChanged("ToTime");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Does nothing while no handler is attached, as during loading.
		/// </summary>
		private void RaisePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private int id;

		private Que que;

		private string phon;

		private string mail;

		private TimeSpan timeSend;

		private DateTime fromTime;

		private DateTime toTime;
	}
}
