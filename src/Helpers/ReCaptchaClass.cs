/*
 * Posts the visitor's captcha response and the configured secret key as a form to the configured
 * verify address, then turns the success flag of the JSON answer into the string "true" or
 * "false".
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DaldaTia.Helpers
{
    public static class ReCaptchaClass
    {
        /// <summary>
        /// Asks the verify address whether the visitor's response passed; "true" or "false".
        /// </summary>
        public static string Validate(string encodedResponse)
        {
            using (var client = new WebClient())
            {
                // A null response is sent as an empty value.
                var form = new NameValueCollection
                {
                    { "secret", ConfigurationManager.AppSettings["ReCaptchaSecretKey"] },
                    { "response", encodedResponse ?? "" }
                };
                byte[] answer = client.UploadValues(ConfigurationManager.AppSettings["ReCaptchaVerifyUrl"], form);
                // A missing or null success member counts as false, while an answer that isn't
                // JSON makes Parse throw.
                bool success = (bool?)JObject.Parse(Encoding.UTF8.GetString(answer))["success"] ?? false;
                return success ? "true" : "false";
            }
        }
    }
}
