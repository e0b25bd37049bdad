/*
 * Writes one row per mail attempt into the logMails table of the Umbraco database. The public
 * MailLog_Save packs its arguments into a LogMails object and hands it to the private overload.
 * That overload builds a parameterized INSERT and runs it on a new connection from
 * ConnectionString.UmbracoData. Database failures are caught and written through EventLogger, so
 * callers such as EmbedMail.SendMail never see them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;

namespace DaldaTia.Helpers
{
    public static class DataRepository
    {
        /// <summary>
        /// The default "NULL" is a marker: the private overload turns exactly this string into a
        /// database NULL, while a real null becomes an empty string.
        /// </summary>
        public static void MailLog_Save(string reason, string toAddress, string subject, string body, bool sent, string errorMessage = "NULL")
        {
            MailLog_Save(new LogMails { Reason = reason, ToAddress = toAddress, Subject = subject, Body = body, Sent = sent, ErrorMessage = errorMessage });
        }


        private static void MailLog_Save(LogMails mailLog)
        {
            object errorMessage = mailLog.ErrorMessage == "NULL" ? (object)DBNull.Value : (mailLog.ErrorMessage ?? "");
            // These lines run before the try, so a null Subject or Body throws to the caller
            // instead of being logged. Single quotes are dropped from the stored text, so "it's"
            // is saved as "its".
            string subject = mailLog.Subject.Replace("'", "");
            string body = mailLog.Body.Replace("'", "");

            // The timestamp comes from the server's GETDATE(), so LogMails.DateTime and Id are
            // never written.
            string sqlText = @"INSERT INTO logMails (DateTime, Reason, ToAddress, Subject, Body, Sent, ErrorMessage)
                VALUES (GETDATE(), @Reason, @ToAddress, @Subject, @Body, @Sent, @ErrorMessage)";

            try
            {
                using (SqlConnection connection = new SqlConnection(ConnectionString.UmbracoData))
                using (SqlCommand command = new SqlCommand(sqlText, connection))
                {
                    command.CommandType = CommandType.Text;
                    command.Parameters.AddWithValue("@Reason", mailLog.Reason ?? "");
                    command.Parameters.AddWithValue("@ToAddress", mailLog.ToAddress ?? "");
                    command.Parameters.AddWithValue("@Subject", subject);
                    command.Parameters.AddWithValue("@Body", body);
                    command.Parameters.AddWithValue("@Sent", mailLog.Sent ? 1 : 0);
                    command.Parameters.AddWithValue("@ErrorMessage", errorMessage);
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }

            catch (Exception e)
            {
                // A connection or SQL failure is only recorded in the file log and does not change
                // the outcome of the mail send.
                EventLogger.EventLogWriter("logMails_Save : " + e, e);
            }
        }
    }

    /// <summary>
    /// Plain data holder for one log row. The constructor sets empty strings, so the Replace calls
    /// above have text to work on unless a caller assigns null.
    /// </summary>
    public class LogMails
    {
        public long Id { get; set; }
        public DateTime DateTime { get; set; }
        public string Reason { get; set; }
        public string ToAddress { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool Sent { get; set; }
        public string ErrorMessage { get; set; }

        public LogMails()
        {
            this.Id = 0;
            this.DateTime = System.DateTime.Now;
            this.Reason = "";
            this.ToAddress = "";
            this.Subject = "";
            this.Body = "";
            this.Sent = false;
            this.ErrorMessage = null;
        }
    }
}
