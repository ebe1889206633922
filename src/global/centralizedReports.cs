using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using WpfApplication3.global;

namespace global
{
	public class centralizedReports : INotifyPropertyChanged
	{
		/// <summary>
		/// Groups the records by queue, calendar day and hour bucket and returns one summary row
		/// per group. The hour bucket is Hour / Range, so with Range 2 hours 8 and 9 share a bucket
		/// and 10 starts the next. Range must not be zero. Records outside fromhour..ToHour are
		/// dropped first, and both ends are inclusive.
		/// </summary>
		public static centralizedReportsss ConvertFromCalDitalesToResponse(List<ResponseTimeDetails> ResponseTimeDetails, int Range, TimeSpan fromhour, TimeSpan ToHour)
		{
			var centralizedReportsss = new centralizedReportsss();
			List<ResponseTimeDetails> list = new List<ResponseTimeDetails>();
			var list2 = new List<ResponseTimeDetails>();
			foreach (var item in ResponseTimeDetails)
			{
				list2.Add(item);
			}
			// Works on a copy, so the caller's list keeps the records that fall outside the hour
			// window.
			list2.RemoveAll((ResponseTimeDetails x) => x.Date.TimeOfDay < fromhour | x.Date.TimeOfDay > ToHour);
			// Sorting by date and then queue makes the first remaining record seed the groups in
			// time order.
			list2 = list2.OrderBy((ResponseTimeDetails x) => x.Date).ThenBy((ResponseTimeDetails x) => x.Que.Number).ToList();
			while (list2.Count() != 0)
			{
				List<ResponseTimeDetails> tempList = list2;
				// The group takes every remaining record that matches the first one's queue, day
				// and hour bucket. The first record always matches itself, so each pass removes at
				// least one record and the loop ends.
				list = tempList.Where((ResponseTimeDetails x) => x.Que.Number == list2[0].Que.Number & x.Date.Date == list2[0].Date.Date & x.Date.Hour / Range == list2[0].Date.Hour / Range).ToList();
				list2 = list2.Except(list).ToList();
				centralizedReportsss.Add(new centralizedReports());
				centralizedReportsss.Last().Exts = getAllExtshion(list);
				centralizedReportsss.Last().calTil1Minit = 0;
				centralizedReportsss.Last().calTil3Minit = 0;
				centralizedReportsss.Last().calMorThen3Minit = 0;
				centralizedReportsss.Last().SumBilSec = 0;
				centralizedReportsss.Last().CalNotanswer = 0;
				centralizedReportsss.Last().Duration = 0;
				foreach (var item2 in list)
				{
					// Only this exact Answer text counts as answered. Any other value, including
					// null, is counted as not answered.
					if (item2.Answer == "נענתה")
					{
						// Answer time under 60 goes to the one-minute bucket, 60 to 179 to the
						// three-minute bucket, and 180 or more to the later bucket.
						if (item2.DurationTillAns < 60)
						{
							centralizedReportsss.Last().calTil1Minit++;
						}
						else if (item2.DurationTillAns < 180)
						{
							centralizedReportsss.Last().calTil3Minit++;
						}
						else
						{
							centralizedReportsss.Last().calMorThen3Minit++;
						}
					}
					else
					{
						centralizedReportsss.Last().CalNotanswer++;
					}
					// Billed seconds and time to answer are summed over every record in the group,
					// answered or not.
					centralizedReportsss.Last().SumBilSec += item2.BilSec;
					centralizedReportsss.Last().Duration += item2.DurationTillAns;
				}
				centralizedReportsss.Last().SumAnswerdCall = list.Count() - centralizedReportsss.Last().CalNotanswer;
				// Integer division. A billed total of 125 over 2 calls gives 62. The list is never
				// empty here, so there is no division by zero.
				centralizedReportsss.Last().AvrageBilSec = centralizedReportsss.Last().SumBilSec / list.Count();
				centralizedReportsss.Last().Que = list.First().Que;
				centralizedReportsss.Last().Date = list.First().Date;
				int duration = centralizedReportsss.Last().Duration;
				// The division is done in int before the cast, so a total of 7 over 2 calls gives
				// 3.0, not 3.5.
				centralizedReportsss.Last().AvragedircshonTilAns = (float)(duration / list.Count());
				// Groups whose queue number is null or empty are built and then dropped. Their
				// records have still been removed from list2, so they never reach the result.
				if (centralizedReportsss.Last().Que.Number == null | centralizedReportsss.Last().Que.Number == "")
				{
					centralizedReportsss.Remove(centralizedReportsss.Last());
				}
			}
			return centralizedReportsss;
		}

		/// <summary>
		/// Builds a comma-joined list of unique extensions for a group. It takes every entry of
		/// ExtsNotAns and, for answered calls, the Dst. On an exception it shows the message and
		/// returns an empty string.
		/// </summary>
		private static string getAllExtshion(List<ResponseTimeDetails> subCallsZman)
		{
			string result;
			try
			{
				var list = new List<string>();
				foreach (var item in subCallsZman)
				{
					if (item.ExtsNotAns != null)
					{
						string[] array = item.ExtsNotAns.Split(',');
						for (int i = 0; i < array.Length; i++)
						{
							string item2 = array[i];
							// The item is added only when no existing entry equals it, which keeps
							// the list free of duplicates.
							if (list.Where((string x) => x != item2).Count() == list.Count())
							{
								list.Add(item2);
							}
						}
					}
					if (!(item.Dst == null) & !(item.Answer == null))
					{
						bool answered = item.Answer == "נענתה";
						if (answered & list.Where((string x) => x != item.Dst).Count() == list.Count())
						{
							list.Add(item.Dst);
						}
					}
				}
				int num;
				// The key is whether the text parses as an integer, so false comes before true.
				// Entries that are not numbers go first and numeric ones after, not in numeric
				// order. OrderBy is stable, so first-seen order is kept inside each group.
				list = list.OrderBy((string x) => int.TryParse(x, out num)).ToList();
				string text = "";
				foreach (string text2 in list)
				{
					text = text + ((text == "") ? text2 : ("," + text2));
				}
				result = text;
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message);
				result = "";
			}
			return result;
		}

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

		public string Exts
		{
			get
			{
				return this.exts;
			}
			set
			{
				this.exts = value;
				this.RaisePropertyChanged("Exts");
			}
		}

		public int SumBilSec
		{
			get
			{
				return this.sumbilSec;
			}
			set
			{
				this.sumbilSec = value;
				this.RaisePropertyChanged("SumBilSec");
			}
		}

		public int AvrageBilSec
		{
			get
			{
				return this.avrageBilSec;
			}
			set
			{
				this.avrageBilSec = value;
				this.RaisePropertyChanged("AvrageBilSec");
			}
		}

		public float AvragedircshonTilAns
		{
			get
			{
				return this.avragedircshonTilAns;
			}
			set
			{
				this.avragedircshonTilAns = value;
				this.RaisePropertyChanged("AvragedircshonTilAns");
			}
		}

		public int CalTil1Minit
		{
			get
			{
				return this.calTil1Minit;
			}
			set
			{
				this.calTil1Minit = value;
				this.RaisePropertyChanged("CalTil1Minit");
			}
		}

		public int CalTil3Minit
		{
			get
			{
				return this.calTil3Minit;
			}
			set
			{
				this.calTil3Minit = value;
				this.RaisePropertyChanged("CalTil3Minit");
			}
		}

		public int CalMorThen3Minit
		{
			get
			{
				return this.calMorThen3Minit;
			}
			set
			{
				this.calMorThen3Minit = value;
				this.RaisePropertyChanged("CalMorThen3Minit");
			}
		}

		public int SumAnswerdCall
		{
			get
			{
				return this.sumAnswerdCall;
			}
			set
			{
				this.sumAnswerdCall = value;
				this.RaisePropertyChanged("SumAnswerdCall");
			}
		}

		public int Duration
		{
			get
			{
				return this.duration;
			}
			set
			{
				this.duration = value;
				this.RaisePropertyChanged("Duration");
			}
		}

		public DateTime Date
		{
			get
			{
				return this.date;
			}
			set
			{
				this.date = value;
				this.RaisePropertyChanged("Date");
			}
		}

		public int CalNotanswer
		{
			get
			{
				return this.calNotanswer;
			}
			set
			{
				this.calNotanswer = value;
				this.RaisePropertyChanged("CalNotanswer");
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

		public event PropertyChangedEventHandler PropertyChanged;

		private void RaisePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private int id;

		private string exts;

		private int sumbilSec;

		private int avrageBilSec;

		private float avragedircshonTilAns;

		private int calTil1Minit;

		private int calTil3Minit;

		private int calMorThen3Minit;

		private int sumAnswerdCall;

		private int duration;

		private DateTime date;

		private int calNotanswer;

		private Que que;
	}
}
