/*
 * Formats a second count as an hours:minutes:seconds string, sends HTML mail through the SMTP
 * settings held in Global, and turns strings into Base64 DES ciphertext and back again. The mail
 * path reads the sender, server, credentials and port from Global each time it runs, so those
 * values must be loaded before sendEmail is called. EncryptString and DecryptString use the same
 * key and IV, so DecryptString can read back text from EncryptString only while both keep those
 * values unchanged.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net;
using System.IO;

namespace @global
{
    public static class Actions
    {

        /// <summary>
        /// Each field gets a leading zero when it is below 10, and hours are not capped, so 3725
        /// gives "01:02:05" and 360000 gives "100:00:00".
        /// </summary>
        public static string Convert(int value)
        {
            try
            {
                int val = value;
                // Negative input is clamped to zero, so -5 gives "00:00:00".
                if (val < 0) {
                    val = 0;
                }
                string date = (val / 3600 / 10 > 0) ? (val / 3600).ToString() : "0" + (val / 3600).ToString();
                date += (val % 3600 / 60 / 10 > 0) ? ":" + (val % 3600 / 60) : ":0" + (val % 3600 / 60);
                date += ((val % 3600) % 60 / 10 > 0) ? ":" + (val % 3600) % 60 : ":0" + (val % 3600) % 60;
                return date;
            }
            catch (Exception sw)
            {
                return "";
            }
        }


        public static void sendEmail(string subject, string mesege, string emailAddress, System.Net.Mail.Attachment attachmentFile)
        {
            try
            {
                string emailFrom = Global.currentPrivilege.Mail;
                string nameFrom = Global.campnyDitalesGlobal.NameCampny;
                string smtpServer = Global.campnyDitalesGlobal.SmtpServer;
                string userEmail = Global.campnyDitalesGlobal.SmtpUsername;
                string passwordEmail = Global.campnyDitalesGlobal.SmtpPassword;

                using MailMessage message = new System.Net.Mail.MailMessage();
                message.From = new MailAddress(emailFrom, nameFrom, Encoding.UTF8);
                // With commas, each trimmed part is added only if IsValidEmail accepts it, so bad
                // entries are dropped without notice; a single address skips that check, and if it
                // is invalid it throws into the catch below.
                if (emailAddress.Contains(","))
                {
                    string[] splited = emailAddress.Split(',');
                    foreach (string st in splited) {
                        if(IsValidEmail(st.Trim()))
                            message.To.Add(st.Trim().Normalize());
                    }
                }
                else  message.To.Add(emailAddress.Normalize());
                message.Subject = subject;
                message.IsBodyHtml = true;
                if (attachmentFile!=null)
                    message.Attachments.Add(attachmentFile);
                message.SubjectEncoding = Encoding.UTF8;
                message.BodyEncoding = Encoding.UTF8;
                message.Body = mesege;
                using SmtpClient smtp = new SmtpClient(smtpServer);
                // Without the flag no credentials are set, and EnableSsl below also stays false.
                if (Global.campnyDitalesGlobal.NeadUserPas)
                {
                    smtp.Credentials = new System.Net.NetworkCredential(userEmail, passwordEmail);
                }
                else
                    smtp.UseDefaultCredentials = false;
                

                if (!string.IsNullOrEmpty(Global.curentPorts.Smtp))
                {
                    // A non-numeric port throws here, and the mail is not sent; the error goes to
                    // the message box.
                    smtp.Port = int.Parse(Global.curentPorts.Smtp);
                }
                // The user name and password go only over an encrypted (STARTTLS) connection.
                smtp.EnableSsl = Global.campnyDitalesGlobal.NeadUserPas;


                smtp.Send(message);
            }
            catch (Exception es)
            {
                // Any failure, from parsing an address to the SMTP send, is only shown to the
                // user; the caller gets no return value or exception.
                MessageBox.Show(es.Message);

            }
        }
        static bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
        public static string EncryptString(string inputString)
        {
            MemoryStream memStream = null;
            try
            {


                byte[] key = { };
                byte[] IV = { 12, 21, 43, 17, 57, 35, 67, 27 };
                string encryptKey = "CHANGEME";
                key = Encoding.UTF8.GetBytes(encryptKey);

                byte[] byteInput = Encoding.UTF8.GetBytes(inputString);
                // DES needs an 8-byte key and an 8-byte IV; the key is the UTF-8 bytes of the
                // string above, so a string that encodes to any other length makes CreateEncryptor
                // throw.
                var des = new DESCryptoServiceProvider();
                memStream = new MemoryStream();
                var transform = des.CreateEncryptor(key, IV);
                var cryptoStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write);
                cryptoStream.Write(byteInput, 0, byteInput.Length);
                // FlushFinalBlock writes the padded last block; without it the final block would
                // be missing from the output.
                cryptoStream.FlushFinalBlock();
            }
            catch (Exception sw)
            {
                MessageBox.Show(sw.Message);
            }
            // Base64 keeps the ciphertext storable as text; DecryptString decodes it first.
            return System.Convert.ToBase64String(memStream.ToArray());
        }

        public static string DecryptString(string inputString)
        {
            MemoryStream memStream = null;
            try
            {
                byte[] key = { };
                byte[] IV = { 12, 21, 43, 17, 57, 35, 67, 27 };
                string encryptKey = "CHANGEME";
                key = Encoding.UTF8.GetBytes(encryptKey);

                byte[] byteInput = new byte[inputString.Length];
                // Input must be Base64 text produced by EncryptString; bad Base64 or different key
                // bytes make this call or FlushFinalBlock throw, and the error is shown in a
                // message box.
                byteInput = System.Convert.FromBase64String(inputString);
                var des = new DESCryptoServiceProvider();
                memStream = new MemoryStream();
                var transform = des.CreateDecryptor(key, IV);
                var cryptoStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write);
                cryptoStream.Write(byteInput, 0, byteInput.Length);
                cryptoStream.FlushFinalBlock();
            }
            catch (Exception sw) {
                MessageBox.Show(sw.Message);
            }
            Encoding encoding = Encoding.UTF8;
            // The bytes are read as UTF-8, the same encoding EncryptString used to build them.
            return encoding.GetString(memStream.ToArray());
        }
     




    }
}
