// Stand-in for WPF's PresentationFramework on machines without WPF: MessageBox writes its text to
// standard error and answers OK.
using System;

namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "");
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            Console.Error.WriteLine(caption.Length > 0 ? caption + ": " + messageBoxText : messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
