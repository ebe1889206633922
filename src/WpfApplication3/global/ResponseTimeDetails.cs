/*
 * Turns raw call records into one summary row per call and holds that row as a bindable object.
 * ConvertFromCallDetailsToResponse sorts the records by Linkedid and cuts them into runs that
 * share a Linkedid. From each run it works out the wait before answer, billed time, direction,
 * answer state, queue and destination. Destination names come from the shared Global.PhoneBook and
 * Global.users lists, and queue names from the caller's list of Que objects. Most setters raise
 * PropertyChanged so bound controls refresh, and CompareTo orders rows by Date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using @global;

namespace WpfApplication3.global
{
    /// <summary>
    /// Implementing IComparable by Date lets a List of these rows be sorted with Sort() and no
    /// extra comparer.
    /// </summary>
    public class ResponseTimeDetails : INotifyPropertyChanged, IComparable
    {
        private int id;
        private string number;
        private string extsNotAns;
        private string src;
        private string srcName;
        private string dst;
        private int bilSec;
        private int durationTillAns;
        private string inOut;
        private int duration;
        private DateTime date;
        private string answer;
        private string recordingfile;
        private Que que;
        private string did;
        private string outbound_cnum;
        private string dstName;

        /// <summary>
        /// Unlike the other properties, Id stores its value without raising PropertyChanged, so a
        /// bound view is not told when it changes.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }
        public string Number
        {
            get
            {
                return number;
            }

            set
            {
                number = value;
                RaisePropertyChanged("Number");
            }
        }
        public string ExtsNotAns
        {
            get
            {
                return extsNotAns;
            }

            set
            {
                extsNotAns = value;
                RaisePropertyChanged("ExtsNotAns");
            }
        }
        public string Src
        {
            get
            {
                return src;
            }

            set
            {
                src = value;
                RaisePropertyChanged("Src");
            }
        }
        public string SrcName
        {
            get
            {
                return srcName;
            }

            set
            {
                // Names made only of whitespace are stored as an empty string, so "   " becomes
                // "".
                if(value.Trim().Length==0){
                    value ="";
                }
                srcName = value;
                RaisePropertyChanged("SrcName");
            }
        }
        public string Dst
        {
            get
            {
                return dst;
            }

            set
            {
                dst = value;
                RaisePropertyChanged("Dst");
            }
        }
        public int BilSec
        {
            get
            {
                return bilSec;
            }

            set
            {
                bilSec = value;
                RaisePropertyChanged("BilSec");
            }
        }
        public int DurationTillAns
        {
            get
            {
                return durationTillAns;
            }

            set
            {
                durationTillAns = value;
                RaisePropertyChanged("DurationTillAns");
            }
        }
        public string InOut
        {
            get
            {
                return inOut;
            }

            set
            {
                inOut = value;
                RaisePropertyChanged("InOut");
            }
        }
        public int Duration
        {
            get
            {
                return durationTillAns;
            }

            set
            {
                durationTillAns = value;
                RaisePropertyChanged("Duration");
            }
        }
        public DateTime Date
        {
            get
            {
                return date;
            }

            set
            {
                date = value;
                RaisePropertyChanged("Date");
            }
        }
        public string Answer
        {
            get
            {
                return answer;
            }

            set
            {
                answer = value;
                RaisePropertyChanged("Answer");
            }
        }
        public string Recordingfile
        {
            get
            {
                // A null file name is turned into "" when read, so this getter never returns null
                // and callers can test Length directly.
                if(recordingfile==null){
                    recordingfile="";
                }
                return recordingfile;
            }

            set
            {
                recordingfile = value;
                RaisePropertyChanged("Recordingfile");
            }
        }
        public Que Que
        {
            get
            {
                return que;
            }

            set
            {
                que = value;
                RaisePropertyChanged("Que");
            }
        }
        public string Did
        {
            get
            {
                return did;
            }

            set
            {
                did = value;
                RaisePropertyChanged("Did");
            }
        }
        public string Outbound_cnum
        {
            get
            {
                return outbound_cnum;
            }

            set
            {
                outbound_cnum = value;
                RaisePropertyChanged("Outbound_cnum");
            }
        }
        public string DstName
        {
            get
            {
                return dstName;
            }

            set
            {
                dstName = value;
                RaisePropertyChanged("DstName");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run only when at least one is attached; with none, a setter just stores the
        /// value.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds one row per distinct Linkedid in callsDetails, with the queue name looked up in
        /// ques. The result follows Linkedid order.
        /// </summary>
        public static List<ResponseTimeDetails> ConvertFromCallDetailsToResponse(List<CallDetails> callsDetails, List<Que> ques)
        {
            List<ResponseTimeDetails> responseList = new List<ResponseTimeDetails>();
            try
            {

                // OrderBy plus ToList makes a new list, so the RemoveRange calls below shrink this
                // copy and not the caller's list. Sorting puts all records of one call side by
                // side.
                callsDetails = callsDetails.OrderBy(x => x.Linkedid).ToList();


                
                // Each pass takes the leading run of equal Linkedid values. For example, ids A, A,
                // B give a group of two and then a group of one.
                while (callsDetails.Count() != 0)
                {
                    
                    List<CallDetails> needToAddCalls = new List<CallDetails>();
                    needToAddCalls.Add(callsDetails[0]);
                    for (int k = 1; k < callsDetails.Count; k++)
                    {
                        if (k > 0 && callsDetails[k - 1].Linkedid.Equals(callsDetails[k].Linkedid))
                        {
                            needToAddCalls.Add(callsDetails[k]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Dropping the group from the front is what moves the loop on. A group always
                    // holds at least one record, so the list shrinks on every pass.
                    callsDetails.RemoveRange(0, needToAddCalls.Count);
                    ResponseTimeDetails responseTimeDetailes = new ResponseTimeDetails();
                    // Only file names longer than four characters count. The latest such file
                    // among answered records wins, then the latest among all records, and "" if
                    // none qualify.
                    responseTimeDetailes.Recordingfile = needToAddCalls.Where(x => x.Recordingfile != null && x.Recordingfile.Length > 4).Count() > 0 ? (needToAddCalls.Where(x => x.Recordingfile != null && x.Recordingfile.Length > 4 && x.Answer.Equals("ANSWERED")).Count() > 0 ? needToAddCalls.Where(x => x.Recordingfile != null && x.Recordingfile.Length > 4 && x.Answer.Equals("ANSWERED")).OrderByDescending(x => x.Date).First().Recordingfile : needToAddCalls.Where(x => x.Recordingfile != null && x.Recordingfile.Length > 4).OrderByDescending(x => x.Date).First().Recordingfile) : "";
                    // With a Queue record, the wait is that record's Duration minus the BilSec of
                    // answered non-Queue records; for example, 40 minus 25 gives 15. Without one,
                    // records whose file name starts with 'q' drive a sum of durations minus
                    // answered BilSec. Otherwise the wait is the first record's Duration minus its
                    // BilSec.
                    responseTimeDetailes.Duration = needToAddCalls.Where(x => x.Lastapp == "Queue").Count() > 0 ?
                                                    (needToAddCalls.Where(x => (x.Answer == "ANSWERED") && (x.Lastapp != "Queue")).Count() >0? needToAddCalls.Where(x => x.Lastapp == "Queue").First().Duration - needToAddCalls.Where(x => (x.Lastapp != "Queue") && (x.Answer == "ANSWERED")).Sum(b => b.BilSec) : needToAddCalls.Where(x => x.Lastapp == "Queue").First().Duration)  
                                                    : 
                                                        (needToAddCalls.Any(x => !string.IsNullOrEmpty(x.Recordingfile) ? x.Recordingfile[0] == 'q' : false) ? needToAddCalls.Where(x => !string.IsNullOrEmpty(x.Recordingfile) ? x.Recordingfile[0] == 'q' : false).First().Duration + needToAddCalls.Where(x => !string.IsNullOrEmpty(x.Recordingfile) ? x.Recordingfile[0] != 'q' : true).Sum(x => x.Duration) - needToAddCalls.Where(x => x.Answer == "ANSWERED").Sum(x => x.BilSec) : needToAddCalls.First().Duration - needToAddCalls.First().BilSec);
                    responseTimeDetailes.DurationTillAns = responseTimeDetailes.Duration;
                    // The row is dated by the earliest record in the group, whatever order the
                    // group is in.
                    responseTimeDetailes.Date = needToAddCalls.OrderBy(x=>x.Date).First().Date;
                    responseTimeDetailes.Number = needToAddCalls.First().Src;
                    // Records whose Dst begins with *11 are skipped when picking Src. If every Dst
                    // begins that way, the first record's Src is used.
                    responseTimeDetailes.Src = needToAddCalls.Where(x => !x.Dst.StartsWith("*11")).Count() > 0 ? needToAddCalls.Where(x => !x.Dst.StartsWith("*11")).First().Src : needToAddCalls.First().Src;
                    // The smallest non-empty Name by the default string comparison is used, first
                    // among records not dialled to *11 and then among all records. If no record
                    // has a name, the result is "".
                    responseTimeDetailes.SrcName = needToAddCalls.Where(x=>x.Name.Length>0 && !x.Dst.StartsWith("*11")).Count()>0?needToAddCalls.Where(x=>x.Name.Length>0&& !x.Dst.StartsWith("*11")).Min(x=>x.Name):
                        (needToAddCalls.Where(x=>x.Name.Length>0).Count()>0?needToAddCalls.Where(x=>x.Name.Length>0).Min(x=>x.Name):"");
                    // Did and, below, the outbound number take the first non-empty value in the
                    // group, or "". The line that follows writes the field directly, so no change
                    // event is raised for it.
                    responseTimeDetailes.Did = needToAddCalls.Where(x => x.Did.Length > 0).Count() > 0 ? needToAddCalls.Where(x => x.Did.Length > 0).FirstOrDefault().Did : "";
                    responseTimeDetailes.outbound_cnum = needToAddCalls.Where(x => x.Outbound_cnum.Length > 0).Count() > 0 ? needToAddCalls.Where(x => x.Outbound_cnum.Length > 0).FirstOrDefault().Outbound_cnum : "";

                    // With a Queue record, billed time is the sum of answered non-Queue legs.
                    // Without one, it is the first positive BilSec of a non-Queue record. Either
                    // case falls back to 0.
                    responseTimeDetailes.BilSec = needToAddCalls.Where(x => x.Lastapp == "Queue").Count() > 0 ?
                                                    (needToAddCalls.Where(x => x.Answer == "ANSWERED" && x.Lastapp != "Queue").Count() > 0 ? needToAddCalls.Where(x => x.Lastapp != "Queue" && x.Answer == "ANSWERED").Sum(b => b.BilSec) : 0) :
                                                    (needToAddCalls.Where(x => x.BilSec > 0 && x.Lastapp != "Queue").Count() > 0 ? needToAddCalls.Where(x => x.BilSec > 0 && x.Lastapp != "Queue").First().BilSec : 0);

                    // Direction comes from which numbers are filled: neither gives the internal
                    // label, only the outbound number gives outgoing, only Did gives incoming, and
                    // both give incoming-and-outgoing.
                    responseTimeDetailes.InOut = responseTimeDetailes.Outbound_cnum.Length == 0 && responseTimeDetailes.Did.Length == 0 ? "פנימית"
                        : (responseTimeDetailes.Did.Length==0?"יוצאת":(responseTimeDetailes.Outbound_cnum.ToString().Length == 0 ? "נכנסת" : "נכנסת ויוצאת"));
                    // A group of exactly one Queue record counts as answered. Otherwise the call
                    // is answered only if some record has Answer "ANSWERED" and a Lastapp other
                    // than Queue or System.
                    responseTimeDetailes.Answer = needToAddCalls.Where(x => x.Lastapp == "Queue").Count()>=1 & needToAddCalls.Count()==1?"נענתה":(needToAddCalls.Where(x => x.Answer == "ANSWERED" & x.Lastapp != "Queue" & x.Lastapp != "System").Count()>0?"נענתה":"לא נענתה");
                    // Every row gets a new Que, so que is never null here. Its Name is set only
                    // inside the next block, and that decides which destination branch runs.
                    responseTimeDetailes.que = new Que();
                    // A call counts as queued if any record has Lastapp Queue, has the
                    // from-queue-exten-internal context, or has a file name starting with 'q'.
                    if (needToAddCalls.Where(x => ((x.Lastapp == "Queue" | x.Dcontext.Equals("from-queue-exten-internal") | (!string.IsNullOrEmpty(x.Recordingfile) ? x.Recordingfile[0] == 'q' : false)))).Count() > 0)
                    {
                        if (needToAddCalls.Where(x => x.Lastapp == "Queue").Count() >= 1)
                        {
                            // The number comes from the last Queue record in Linkedid-sorted
                            // order.
                            responseTimeDetailes.que.Number = needToAddCalls.Where(x => x.Lastapp == "Queue").Last().ExtOrPhone;
                        }
                        else if (needToAddCalls.Where(x => x.Recordingfile != null && x.Recordingfile.StartsWith("q")).Count() > 0)
                        {
                            // The queue number is the second dash-separated part of the file name,
                            // so "q-700-abc" yields "700".
                            responseTimeDetailes.que.Number = needToAddCalls.Where(x => x.Recordingfile != null && x.Recordingfile.StartsWith("q")).First().Recordingfile.Split('-')[1];
                        }
                        else
                        {
                            responseTimeDetailes.que.Number = "";
                        }
                        // If ques has no entry with this number, a fallback Que is built from a
                        // missing-name label plus the number. That makes the Name non-empty, so
                        // the next branch still runs.
                        responseTimeDetailes.que.Name = ques.Where(x => x.Number == responseTimeDetailes.que.Number).DefaultIfEmpty(new Que("שם התור חסר " + responseTimeDetailes.que.Number)).FirstOrDefault().Name;
                    }
                    if (!String.IsNullOrEmpty(responseTimeDetailes.que.Name))
                    {
                        foreach (CallDetails cd in needToAddCalls)
                        {
                            
                            // The destination becomes the Dst of an answered non-Queue record,
                            // replaced by a later one unless the current value already contains
                            // that Dst. If nothing answers, it becomes "".
                            responseTimeDetailes.dst = (cd.Answer == "ANSWERED" && cd.Lastapp != "Queue") ? (responseTimeDetailes.dst == null) ? cd.Dst : (!responseTimeDetailes.dst.Contains(cd.Dst) ? cd.Dst : responseTimeDetailes.dst) : responseTimeDetailes.dst == null?"":responseTimeDetailes.dst;
                            // Unanswered extensions build up as a comma list without repeats.
                            responseTimeDetailes.ExtsNotAns = (cd.Answer == "NO ANSWER" & cd.Lastapp != "Queue") ? (responseTimeDetailes.ExtsNotAns==null? cd.Dst: (!responseTimeDetailes.ExtsNotAns.Split(',').Contains(cd.Dst)? responseTimeDetailes.ExtsNotAns+","+ cd.Dst : responseTimeDetailes.ExtsNotAns)) : responseTimeDetailes.ExtsNotAns;
                        }
                    }
                    else if (needToAddCalls.First().Dcontext.Equals("app-queue-toggle"))
                    {
                        // Calls in the app-queue-toggle context show a fixed label for joining or
                        // leaving a queue instead of a number.
                        responseTimeDetailes.dst = "כניסה/יציאה מתור";
                    }
                    else if (needToAddCalls.First().Lastapp.Equals("VoiceMail"))
                    {
                        // For voicemail, a three-letter vms, vmb or vmu prefix is cut from Dst
                        // before the voicemail label is added.
                        if (needToAddCalls.First().Dst.StartsWith("vms") | needToAddCalls.First().Dst.StartsWith("vmb") | needToAddCalls.First().Dst.StartsWith("vmu"))
                        {
                            responseTimeDetailes.Dst = "תא קולי " + needToAddCalls.First().Dst.Substring(3);
                        }
                        else
                        {
                            responseTimeDetailes.Dst = "תא קולי " + needToAddCalls.First().Dst;
                        }
                    }
                    else if (needToAddCalls.First().Lastapp.Equals("AGI") || needToAddCalls.First().Lastapp.Equals("Hangup")|| needToAddCalls.First().Lastapp.Equals("BackGround"))
                    {
                        // An "s" destination under AGI or Hangup shows the dialplan context
                        // instead. BackGround calls show their Lastdata.
                        if (needToAddCalls.First().Dst.Equals("s") && !needToAddCalls.First().Lastapp.Equals("BackGround"))
                        {
                            responseTimeDetailes.dst = needToAddCalls.First().Dcontext;
                        }else if(needToAddCalls.First().Lastapp.Equals("BackGround"))
                        {
                            responseTimeDetailes.Dst = needToAddCalls.First().Lastdata;
                        }
                        else
                        {
                            responseTimeDetailes.Dst = needToAddCalls.Where(x => !x.Dst.StartsWith("*11")).Count() > 0 ? needToAddCalls.Where(x => !x.Dst.StartsWith("*11")).First().Dst : needToAddCalls.First().Dst;
                        }
                    }
                    else
                    {
                        responseTimeDetailes.Dst = needToAddCalls.Where(x => !x.Dst.StartsWith("*11")).Count() > 0 ? needToAddCalls.Where(x => !x.Dst.StartsWith("*11")).First().Dst : needToAddCalls.First().Dst;
                    }
                    // A destination of "hangup" becomes the disconnected label, and any remaining
                    // vms, vmb or vmu prefix becomes the voicemail label.
                    if (responseTimeDetailes.Dst.Equals("hangup"))
                    {
                        responseTimeDetailes.Dst = "נותק";
                    }
                    else if(responseTimeDetailes.Dst.StartsWith("vms") | responseTimeDetailes.Dst.StartsWith("vmb") | responseTimeDetailes.Dst.StartsWith("vmu"))
                    {
                        responseTimeDetailes.Dst = "תא קולי "+responseTimeDetailes.Dst.Substring(3);
                    }
                    // The answering destination is removed from the not-answered list.
                    if (responseTimeDetailes.ExtsNotAns!=null & responseTimeDetailes.dst!=null & responseTimeDetailes.ExtsNotAns!="" & responseTimeDetailes.dst!="" && responseTimeDetailes.ExtsNotAns.Contains(responseTimeDetailes.dst))
                    {
                       responseTimeDetailes.ExtsNotAns = string.Join(",", responseTimeDetailes.ExtsNotAns.Split(',').Where(x => x != responseTimeDetailes.dst));
                    }
                    // Phone book entries are matched only on non-empty Phone1 or Phone2 equal to
                    // Dst and give "first last". If none match, a user whose Extension equals Dst
                    // gives the name, and otherwise DstName is "".
                    if (Global.PhoneBook.Where(x => (x.Phone1.Length > 0 && x.Phone1 == responseTimeDetailes.Dst) | (x.Phone2.Length > 0 && x.Phone2 == responseTimeDetailes.Dst)).Count() > 0)
                    {
                        responseTimeDetailes.DstName = Global.PhoneBook.Where(x => x.Phone1 == responseTimeDetailes.Dst | x.Phone2 == responseTimeDetailes.Dst).FirstOrDefault().Firstname + " " +
                         Global.PhoneBook.Where(x => x.Phone1 == responseTimeDetailes.Dst | x.Phone2 == responseTimeDetailes.Dst).FirstOrDefault().Lastname;

                    }
                    else if (Global.users.Where(x => x.Extension == responseTimeDetailes.Dst).Count() > 0)
                    {
                        responseTimeDetailes.DstName = Global.users.Where(x => x.Extension == responseTimeDetailes.Dst).FirstOrDefault().Name;
                    }
                    else
                    {
                        responseTimeDetailes.DstName = "";
                    }
                     
                    responseList.Add(responseTimeDetailes);
                }
                 
            }
            catch (Exception e)
            {
                // Any exception stops the loop and shows its message. The rows built before the
                // failure are still returned.
                MessageBox.Show(e.Message);
            }
            return responseList;
        }

        /// <summary>
        /// Rows sort by Date, and a null argument sorts before this row. An argument that is not a
        /// ResponseTimeDetails fails the cast and throws InvalidCastException.
        /// </summary>
        public int CompareTo(object comparePart)
        {

            if (comparePart == null) return 1;

            else
                return (Date).CompareTo(((ResponseTimeDetails)comparePart).Date);
        }

    }
}
