/*
 * Reads mail settings from configuration and wraps the reCAPTCHA check used by the form controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net.Configuration;
using System.Configuration;
using System.Data;

namespace DaldaTia.Helpers
{
    public static class General
    {
        public static string GetSenderEmail()
        {
            SmtpSection settings = (SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            return settings.From;
        }

        public static List<string> GetToMail(string fromto)
        {
            string toMail = ConfigurationManager.AppSettings[fromto].Trim();
            return toMail.Split(';').Select(x => x.Trim()).ToList();
        }

        public static bool ReCaptchaValidate(string captcha)
        {
            // Only the exact string "true" from ReCaptchaClass.Validate counts as passed.
            return ReCaptchaClass.Validate(captcha) == "true";
        }
    }
}
