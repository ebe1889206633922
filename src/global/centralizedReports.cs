/*
 * Turns call detail records into report rows, one per queue, per calendar day and per block of
 * hours. ConvertFromCalDitalesToResponse filters the records by time of day and sorts them. It
 * then repeatedly takes every record that shares the first remaining record's key, totals their
 * counts, billed seconds and waits, and builds the extension list with getAllExtshion. Every
 * property except Id raises PropertyChanged for binding.
 */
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
		/// Range is the number of hours per block: with Range 2, 09:15 falls in block 9/2 = 4,
		/// which covers 08:00 to 09:59. A Range of 0 divides by zero, and every record needs a
		/// non-null Que.
		/// </summary>
		public static centralizedReportsss ConvertFromCalDitalesToResponse(List<ResponseTimeDetails> ResponseTimeDetails, int Range, TimeSpan fromhour, TimeSpan ToHour)
		{
			var reports = new centralizedReportsss();
			// Working on a copy keeps the caller's list untouched by RemoveAll.
			var remaining = new List<ResponseTimeDetails>();
			foreach (var item in ResponseTimeDetails)
			{
				remaining.Add(item);
			}
			// Both bounds are inclusive: a record exactly at fromhour or ToHour is kept.
			remaining.RemoveAll(x => x.Date.TimeOfDay < fromhour | x.Date.TimeOfDay > ToHour);
			remaining = remaining.OrderBy(x => x.Date).ThenBy(x => x.Que.Number).ToList();
			while (remaining.Count() != 0)
			{
				// The group always contains remaining[0], so each pass removes at least one record
				// and the loop ends.
				var group = remaining.Where(x => x.Que.Number == remaining[0].Que.Number & x.Date.Date == remaining[0].Date.Date & x.Date.Hour / Range == remaining[0].Date.Hour / Range).ToList();
				// Except also yields only distinct elements, so repeated records left in remaining
				// collapse to one.
				remaining = remaining.Except(group).ToList();
				reports.Add(new centralizedReports());
				reports.Last().Exts = getAllExtshion(group);
				reports.Last().calTil1Minit = 0;
				reports.Last().calTil3Minit = 0;
				reports.Last().calMorThen3Minit = 0;
				reports.Last().SumBilSec = 0;
				reports.Last().CalNotanswer = 0;
				reports.Last().Duration = 0;
				foreach (var record in group)
				{
					// Only records whose Answer equals this exact literal count as answered; any
					// other value, including null, counts as not answered.
					if (record.Answer == "נענתה")
					{
						// Waits under 60 seconds go in the first bucket, 60 to 179 in the second
						// and 180 or more in the third, so exactly 60 counts in the second.
						if (record.DurationTillAns < 60)
						{
							reports.Last().calTil1Minit++;
						}
						else if (record.DurationTillAns < 180)
						{
							reports.Last().calTil3Minit++;
						}
						else
						{
							reports.Last().calMorThen3Minit++;
						}
					}
					else
					{
						reports.Last().CalNotanswer++;
					}
					// Billed seconds and waits are added for every record, answered or not.
					reports.Last().SumBilSec += record.BilSec;
					reports.Last().Duration += record.DurationTillAns;
				}
				reports.Last().SumAnswerdCall = group.Count() - reports.Last().CalNotanswer;
				// Integer division. A billed total of 125 over 2 calls gives 62. The group is never
				// empty here, so there is no division by zero.
				reports.Last().AvrageBilSec = reports.Last().SumBilSec / group.Count();
				// After sorting, the first record is the earliest, so the row shows the group's
				// first call time.
				reports.Last().Que = group.First().Que;
				reports.Last().Date = group.First().Date;
				// The division is done in int, so a total of 7 over 2 calls gives 3.0, not 3.5.
				reports.Last().AvragedircshonTilAns = reports.Last().Duration / group.Count();
				// Groups whose queue number is null or empty are built and then dropped. Their
				// records have still been removed from remaining, so they never reach the result.
				if (reports.Last().Que.Number == null | reports.Last().Que.Number == "")
				{
					reports.Remove(reports.Last());
				}
			}
			return reports;
		}

		/// <summary>
		/// Builds a comma-separated list of unique extensions: those named in each record's
		/// ExtsNotAns, plus the Dst of answered calls. Any failure shows a message and returns an
		/// empty string.
		/// </summary>
		private static string getAllExtshion(List<ResponseTimeDetails> subCallsZman)
		{
			string result;
			try
			{
				var extensions = new List<string>();
				foreach (var item in subCallsZman)
				{
					if (item.ExtsNotAns != null)
					{
						// Entries are not trimmed, so "101, 102" adds " 102" as an entry of its
						// own.
						string[] notAnswered = item.ExtsNotAns.Split(',');
						for (int i = 0; i < notAnswered.Length; i++)
						{
							string extension = notAnswered[i];
							// The item is added only when no existing entry equals it, which keeps
							// the extensions free of duplicates.
							if (extensions.Where(x => x != extension).Count() == extensions.Count())
							{
								extensions.Add(extension);
							}
						}
					}
					if (item.Dst != null & item.Answer != null)
					{
						bool answered = item.Answer == "נענתה";
						if (answered & extensions.Where(x => x != item.Dst).Count() == extensions.Count())
						{
							extensions.Add(item.Dst);
						}
					}
				}
				// Ordering by the TryParse result puts entries that are not numbers first and
				// numbers after, and the stable sort keeps first-seen order within each part: 101
				// then abc gives abc,101.
				extensions = extensions.OrderBy(x => int.TryParse(x, out _)).ToList();
				string joined = "";
				foreach (string extension in extensions)
				{
					// A comma goes only between entries, never before the first.
					joined = joined + ((joined == "") ? extension : ("," + extension));
				}
				result = joined;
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

		/// <summary>
		/// Holds the average wait, filled from an int division.
		/// </summary>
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
