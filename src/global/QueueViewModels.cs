/*
 * Three bindable view-model classes for a queue display: QuesDitale holds one queue's statistics,
 * CallWaiting one waiting caller, and agents one agent's call figures. Each class implements
 * INotifyPropertyChanged, and each setter except QuesDitale.Id stores the value and then raises
 * PropertyChanged with the property's name, so WPF bindings re-read it. The counts and times are
 * held as strings, so callers format them before assigning. QuesDitale also keeps a static colour
 * palette and a static index shared by all instances, and callers use GetRandomBrush to give items
 * distinct background brushes.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.ComponentModel;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Net.Security;
using System.Threading.Tasks;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using System.Timers;
using Task = System.Threading.Tasks.Task;

namespace @global
{
    public class QuesDitale : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first so that a subscriber leaving between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Setters raise the event even when the new value equals the old one, so each assignment
        /// makes bound views refresh.
        /// </summary>
        private string _queNumber; public string QueNumber { get { return _queNumber; } set { { _queNumber = value; RaisePropertyChanged("QueNumber"); } } }
        /// <summary>
        /// Id raises no notification, so a binding to it will not update when it changes after the
        /// view first reads it.
        /// </summary>
        private int _id; public int Id { get { return _id; } set { _id = value; } }
        private DateTime _LastUpdate; public DateTime LastUpdate { get { return _LastUpdate; } set { { _LastUpdate = value; RaisePropertyChanged("LastUpdate"); } } }


        private string _AnsweredCalls; public string AnsweredCalls { get { return _AnsweredCalls; } set { { _AnsweredCalls = value; RaisePropertyChanged("AnsweredCalls"); } } }
        private string _CallsInQueue; public string CallsInQueue { get { return _CallsInQueue; } set { { _CallsInQueue = value; RaisePropertyChanged("CallsInQueue"); } } }
        private string _AbandonedCalls; public string AbandonedCalls { get { return _AbandonedCalls; } set { { _AbandonedCalls = value; RaisePropertyChanged("AbandonedCalls"); } } }
        private string _AverageHoldTime; public string AverageHoldTime { get { return _AverageHoldTime; } set { { _AverageHoldTime = value; RaisePropertyChanged("AverageHoldTime"); } } }
        private string _AverageTalkTime; public string AverageTalkTime { get { return _AverageTalkTime; } set { { _AverageTalkTime = value; RaisePropertyChanged("AverageTalkTime"); } } }
        private SolidColorBrush _RandomColor; public SolidColorBrush RandomColor { get { return _RandomColor; } set { { _RandomColor = value; RaisePropertyChanged("RandomColor"); } } }
        /// <summary>
        /// The list is static and shared by every instance; the first constructor call fills it with
        /// the nine colours.
        /// </summary>
        public static List<Color> colors = new List<Color>();
        /// <summary>
        /// Starting at -1 makes the first GetRandomBrush call return colours[0]. The index is
        /// static, so the sequence continues across all QuesDitale instances rather than restarting
        /// for each one.
        /// </summary>
        private static int index = -1;
        
        Random _rand = new Random();
        /// <summary>
        /// The first instance creation fills the shared colour list with the palette.
        /// </summary>
        public  QuesDitale()
        {
            // The list is static, so only the first constructor call fills it; without this guard
            // each new instance would append another nine colours.
            if (colors.Count > 0)
                return;
            colors.Add(Colors.PaleGoldenrod);
            colors.Add(Colors.LightCoral);
            colors.Add(Colors.DarkSalmon);
            colors.Add(Colors.Pink);
            colors.Add(Colors.YellowGreen);
            colors.Add(Colors.MediumOrchid);
            colors.Add(Colors.PeachPuff);
            colors.Add(Colors.DodgerBlue);
            colors.Add(Colors.SaddleBrown); 
        }
        /// <summary>
        /// Cycles through the shared colour list rather than picking at random. The index runs 0,
        /// 1, … 8 and then wraps to 0, a cycle of the nine colours.
        /// </summary>
        public SolidColorBrush GetRandomBrush()
        {
            // For example, when the index is 8 (the last of nine entries), the test 8 < 8 fails
            // and the index resets to 0. Because this is an instance method, a constructor has
            // already run and filled the list before this point.
            if (index < colors.Count - 1)
            {
                index++;
            }
            else
            {
                index = 0;
            }
            // A new brush is built on each call, so items that get the same colour still hold
            // separate brush objects.
            return new SolidColorBrush(colors[index]);
        }
    }

    /// <summary>
    /// One caller waiting in a queue. Position and CallWaitTime are display strings, not numbers,
    /// so any ordering by them must parse them first.
    /// </summary>
    public class CallWaiting : INotifyPropertyChanged
    {
        private DateTime _LastUpdate; public DateTime LastUpdate { get { return _LastUpdate; } set { { _LastUpdate = value; RaisePropertyChanged("LastUpdate"); } } }

        private string _queNumber; public string QueNumber { get { return _queNumber; } set { { _queNumber = value; RaisePropertyChanged("QueNumber"); } } }
        private string _position; public string Position { get { return _position; } set { { _position = value; RaisePropertyChanged("Position"); } } }
        private string _callWaitTime; public string CallWaitTime { get { return _callWaitTime; } set { { _callWaitTime = value; RaisePropertyChanged("CallWaitTime"); } } }
        private SolidColorBrush _RandomColor; public SolidColorBrush RandomColor { get { return _RandomColor; } set { { _RandomColor = value; RaisePropertyChanged("RandomColor"); } } }
        private string _Number; public string Number { get { return _Number; } set { _Number = value; RaisePropertyChanged("Number"); } }
        private string _Chanel; public string Chanel { get { return _Chanel; } set { _Chanel = value; RaisePropertyChanged("Chanel"); } }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This uses the same local-copy pattern as QuesDitale, so a subscriber that unsubscribes
        /// mid-call cannot cause a null invocation.
        /// </summary>
        void RaisePropertyChanged(string propertyName)
        {
            //If PropertyChanged isn't null, raise it passing the new Notification
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// One agent's row in the queue view. Each setter raises PropertyChanged, so assigning
    /// CallDuration or CallsToday on a timer refreshes the bound row in place.
    /// </summary>
    public class agents : INotifyPropertyChanged
    {
        private DateTime _LastUpdate; public DateTime LastUpdate { get { return _LastUpdate; } set { { _LastUpdate = value; RaisePropertyChanged("LastUpdate"); } } }
        private string _queNumber; public string QueNumber { get { return _queNumber; } set { { _queNumber = value; RaisePropertyChanged("QueNumber"); } } }
        private SolidColorBrush _RandomColor; public SolidColorBrush RandomColor { get { return _RandomColor; } set { { _RandomColor = value; RaisePropertyChanged("RandomColor"); } } }


        /// <summary>
        /// The property name string passed in each setter must match the property name exactly, or
        /// bindings to that property will not refresh.
        /// </summary>
        private string _AgansetId; public string AgansetId { get { return _AgansetId; } set { { _AgansetId = value; RaisePropertyChanged("AgansetId"); } } }
        private string _CallDuration; public string CallDuration { get { return _CallDuration; } set { { _CallDuration = value; RaisePropertyChanged("CallDuration"); } } }
        private string _CallsToday; public string CallsToday { get { return _CallsToday; } set { { _CallsToday = value; RaisePropertyChanged("CallsToday"); } } }
        private string _LastCallsToday; public string LastCallsToday { get { return _LastCallsToday; } set { { _LastCallsToday = value; RaisePropertyChanged("LastCallsToday"); } } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This method is private to each class, so each view-model raises only its own
        /// notifications.
        /// </summary>
        void RaisePropertyChanged(string propertyName)
        {
            //If PropertyChanged isn't null, raise it passing the new Notification
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
