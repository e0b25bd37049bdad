/*
 * Appends text lines to a daily file App_Data/Logs/log_yyyyMMdd.txt under the application root.
 * The three public overloads accept a message, an exception or both, and GetErrorText turns
 * exceptions into one line of text. Each overload logs with entry type Error and event id 0 from
 * the static fields. Works with or without a current HTTP request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web;
using System.IO;

namespace DaldaTia.Helpers
{
    public class EventLogger
    {
        static EventLogEntryType sEventLogEntryType = EventLogEntryType.Error;
        static int sEventID = 0;

        public static void EventLogWriter(string message)
        {
            EventLogWriter(message, sEventLogEntryType, sEventID);
        }

        public static void EventLogWriter(Exception ex)
        {
            EventLogWriter(GetErrorText(ex), sEventLogEntryType, sEventID);
        }

        public static void EventLogWriter(string message, Exception ex)
        {
            EventLogWriter(message + ": " + GetErrorText(ex), sEventLogEntryType, sEventID);
        }

        /// <summary>
        /// Concatenates the message, stack trace, source, help link and target method name. It then
        /// adds the first inner exception's message and the second inner exception's full ToString
        /// text; deeper levels appear only inside that text.
        /// </summary>
        static string GetErrorText(Exception ex)
        {

            string errorText = ex.Message;
            errorText += ", Stack Trace : " + ex.StackTrace;

            if (ex.Source != null)
                errorText += ", Source : " + ex.Source;

            if (ex.HelpLink != null)
                errorText += ", HelpLink : " + ex.HelpLink;

            if (ex.TargetSite != null)
                errorText += ", TargetSite : " + ex.TargetSite.Name;

            if (ex.InnerException != null)
            {
                errorText += ", .Inner Exception : " + ex.InnerException.Message;

                if (ex.InnerException.InnerException != null)
                {
                    errorText += ", ..Inner Exception : " + ex.InnerException.InnerException;
                }
            }

            return errorText;
        }

        private static void EventLogWriter(string message, EventLogEntryType eventLogEntryType, int eventId)
        {
            // A new file starts each day, based on DateTime.Now. AppendAllText creates the file
            // but not the Logs folder, and any IO error goes to the caller.
            var path = ServerMapPath("~/App_Data/Logs/") + "log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            File.AppendAllText(path,
                DateTime.Now.ToString("dd.MM.yyyy HH:mm:sss") + " - " + eventId + " - " + eventLogEntryType + ": " + message + "\r\n"); 
        }
        private static string ServerMapPath(string path)
        {
            // Outside a request, for example on a background thread, the path is built from the
            // application root: ~/App_Data/Logs/ becomes root + \App_Data\Logs\.
            if (HttpContext.Current != null)
                return HttpContext.Current.Server.MapPath(path);
            else
                return HttpRuntime.AppDomainAppPath + path.Replace("~", string.Empty).Replace('/', '\\');
        }
    }
}
