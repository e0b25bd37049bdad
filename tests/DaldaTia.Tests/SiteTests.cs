/*
 * End-to-end tests against the running site. Each form page is fetched, filled and posted back
 * with its hidden state. The result is checked in three places: the response page, the delivered
 * mail file in a maildir and the JSON-lines mail log. A unique marker in the filled fields ties
 * each post to its own mail and log rows, since other tests write to the same folder and log.
 * Accepted posts must mail every configured recipient and log one row per recipient, while refused
 * posts must show a message and produce no mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DaldaTia.Tests
{
    /// <summary>
    /// Posts the forms as a visitor would, through the site that ./run.sh test starts.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// Every request goes to this address, so the site must already be listening there.
        /// </summary>
        private const string Site = "http://127.0.0.1:8080/";
        /// <summary>
        /// One client is shared by all tests so its connections are reused.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();
        /// <summary>
        /// Radio buttons post the control's value, such as txtTuzelKisi, but the mail shows its
        /// label. This map turns the value into the label for the body checks.
        /// </summary>
        private static readonly Dictionary<string, string> RadioText = new Dictionary<string, string>
        {
            ["txtTuzelKisi"] = "Tüzel Kişi",
            ["txtRadioFax"] = "Fax"
        };

        [Theory]
        [InlineData("AboneFormu", "Abone Ol - www.agency.example", "Teşekkürler", "abone@agency.example")]
        [InlineData("BilgiEdinmeFormu", "Bilgi Edinme - agency.example", "Teşekkürler", "yatirim@agency.example;bilgi@agency.example")]
        [InlineData("UsulsuzlukBildirimiFormu", "Usulsuzlük Bildiri Formu - agency.example", "Teşekkürler", "yatirim@agency.example;bilgi@agency.example")]
        [InlineData("ContactForm", "Contact - portal.example", "Thank you", "yatirim@agency.example;bilgi@agency.example")]
        public void FilledFormSendsItsMail(string page, string subject, string thanks, string recipients)
        {
            string marker = Guid.NewGuid().ToString("N");
            Dictionary<string, string> fields = FilledForm(page, marker);

            Assert.Contains(thanks, Post(page, fields));

            string mail = FindMail(marker);
            Assert.NotNull(mail);
            // The match value includes the "Subject: " prefix, so Contains still finds the
            // expected subject inside it.
            Assert.Contains(subject, Regex.Match(mail, "^Subject: (.*)$", RegexOptions.Multiline).Value);
            string rcptTo = Regex.Match(mail, "^X-RcptTo: (.*)$", RegexOptions.Multiline).Value;
            // Each recipient must appear in the envelope header; order isn't checked here.
            Assert.All(recipients.Split(';'), recipient => Assert.Contains(recipient, rcptTo));
            List<JObject> rows = LogRows(marker);
            // The log must hold one row per recipient, in the order of the semicolon-separated
            // list.
            Assert.Equal(recipients.Split(';'), rows.Select(row => (string)row["ToAddress"]));
            foreach (JObject row in rows)
            {
                Assert.Equal(1, (int)row["Sent"]);
                Assert.Equal(subject, (string)row["Reason"]);
                Assert.Equal(subject, (string)row["Subject"]);
                Assert.Equal(JTokenType.Null, row["ErrorMessage"].Type);
            }
            // Every posted Form$ value must reach both the mail and each log row's body.
            foreach (string value in fields.Where(f => f.Key.StartsWith("Form$")).Select(f => f.Value))
            {
                // Other values are expected HTML-encoded. For example, "K&K Ltd." must appear as
                // "K&amp;K Ltd." and a double quote as &quot;.
                string shown = RadioText.ContainsKey(value) ? RadioText[value] : WebUtility.HtmlEncode(value);
                Assert.Contains(shown, mail);
                Assert.All(rows, row => Assert.Contains(shown, (string)row["Body"]));
            }
        }

        /// <summary>
        /// The mail log rows, written by the SQL Server stand-in, whose body holds the marker.
        /// </summary>
        internal static List<JObject> LogRows(string marker)
        {
            // Reads the file named by DALDATIA_MAILLOG, one JSON object per line. If the variable
            // is unset, ReadAllLines throws.
            return File.ReadAllLines(Environment.GetEnvironmentVariable("DALDATIA_MAILLOG")).Select(JObject.Parse).Where(row => ((string)row["Body"]).Contains(marker)).ToList();
        }

        [Theory]
        [InlineData("AboneFormu", "g-recaptcha-response", "", "Captcha doğrulanmadı!")]
        [InlineData("BilgiEdinmeFormu", "g-recaptcha-response", "", "Captcha doğrulanmadı!")]
        [InlineData("UsulsuzlukBildirimiFormu", "g-recaptcha-response", "", "Captcha doğrulanmadı!")]
        [InlineData("ContactForm", "g-recaptcha-response", "", "Captcha doğrulanmadı!")]
        [InlineData("BilgiEdinmeFormu", "Form$txtTcNo", "10000000147", "TC numaranız doğrulanmadı!")]
        [InlineData("UsulsuzlukBildirimiFormu", "Form$txtTcNo", "1000000014", "TC numaranız doğrulanmadı!")]
        [InlineData("AboneFormu", "Form$txtAboneMail", "ali@site", "Emailiniz doğrulanmadı!")]
        [InlineData("BilgiEdinmeFormu", "Form$txtEmail", "ali.site.com", "Emailiniz doğrulanmadı!")]
        [InlineData("UsulsuzlukBildirimiFormu", "Form$txtEmail", "ali@site", "Emailiniz doğrulanmadı!")]
        [InlineData("ContactForm", "Form$txtEmail", "ali@site", "Emailiniz doğrulanmadı!")]
        public void RefusedFormShowsItsMessageAndSendsNoMail(string page, string field, string value, string message)
        {
            string marker = Guid.NewGuid().ToString("N");
            Dictionary<string, string> fields = FilledForm(page, marker);
            // One valid field is replaced by a bad value. The marker stays in the name field, so a
            // mail sent anyway would still be found.
            fields[field] = value;

            Assert.Contains(message, Post(page, fields));
            // The page must show the refusal message, and no mail may hold the marker.
            Assert.Null(FindMail(marker));
        }

        [Fact]
        public async Task WebForm1Opens()
        {
            // Only checks that the page renders something with a title element.
            Assert.Contains("<title>", await Client.GetStringAsync(Site + "Masterpages/WebForm1.aspx"));
        }

        private static Dictionary<string, string> FilledForm(string page, string marker)
        {
            // HelperTests shows the verify service accepts visitor-token, so only the field under
            // test can cause a refusal.
            var fields = new Dictionary<string, string> { ["g-recaptcha-response"] = "visitor-token" };
            switch (page)
            {
                case "AboneFormu":
                    // The marker goes into a name field that the mail body shows.
                    fields["Form$txtAboneName"] = "Ali " + marker;
                    // The quotes and ampersands in these values test HTML encoding in the mail.
                    fields["Form$txtAboneLastName"] = "Veli \"Çelik\"";
                    fields["Form$txtAboneMail"] = "ali@site.com";
                    fields["Form$txtAboneKurum"] = "K&K Ltd.";
                    break;
                case "ContactForm":
                    foreach (string name in new[] { "InvestorNameSurname", "Country", "ContactAddress", "WorkPhoneNumber", "CellPhoneNumber", "CompanyName", "FoundingCompany", "NumberofEmployees", "WebSiteCompany", "InvestmentSector", "Budget", "Estimated", "Employment" })
                    {
                        // For Country and marker m, this yields: Country "m" & co.
                        fields["Form$txt" + name] = name + " \"" + marker + "\" & co";
                    }
                    fields["Form$txtEmail"] = "investor@site.com";
                    fields["Form$cbTurkishResidencyPermit"] = "Yes";
                    fields["Form$cbForeignEmployee"] = "No";
                    fields["Form$cbInvestmentLocationIstanbul"] = "Yes";
                    fields["Form$cbCompanyEstablishment"] = "No";
                    fields["Form$cbLegalPermission"] = "Yes";
                    break;
                default:
                    // The default branch serves BilgiEdinmeFormu and UsulsuzlukBildirimiFormu.
                    fields["Form$KisiTipi"] = "txtTuzelKisi";
                    fields["Form$txtFirstName"] = "Ali " + marker;
                    fields["Form$txtLastName"] = "Veli \"Çelik\"";
                    fields["Form$txtAdress"] = "Cadde & Sokak No: 5";
                    // This number and the fax number pass TcDogrula and TelDogrula, as HelperTests
                    // asserts.
                    fields["Form$txtTcNo"] = "10000000146";
                    fields["Form$txtFaxNo"] = "0212 555 12 34";
                    fields["Form$txtEmail"] = "ali@site.com";
                    fields["Form$IletisimTipi"] = "txtRadioFax";
                    fields["Form$txtNotes"] = "Bilgi istiyorum.";
                    break;
            }
            return fields;
        }

        /// <summary>
        /// Opens the page, then posts the fields back with its hidden state and the send button.
        /// </summary>
        private static string Post(string page, Dictionary<string, string> fields)
        {
            string form = Client.GetStringAsync(Site + page + ".aspx").Result;
            // The send button's name and value are added so the page handles the post as a click
            // on it.
            var post = new Dictionary<string, string>(fields) { ["Form$btnSend"] = "Gönder" };
            // The pattern needs name, id and value in that order, with a name starting with two
            // underscores. The values are taken as written in the page and overwrite any field of
            // the same name.
            foreach (Match hidden in Regex.Matches(form, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            {
                post[hidden.Groups[1].Value] = hidden.Groups[2].Value;
            }
            // Blocks on .Result for both the post and the body read.
            return Client.PostAsync(Site + page + ".aspx", new FormUrlEncodedContent(post)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The delivered mail that holds the marker, quoted-printable decoded, or null.
        /// </summary>
        private static string FindMail(string marker)
        {
            // Delivered mails are read from the maildir's new subfolder.
            string maildir = Path.Combine(Environment.GetEnvironmentVariable("DALDATIA_MAILDIR"), "new");
            // SingleOrDefault returns null when no file holds the marker and throws when more than
            // one does, so each post needs its own marker.
            return Directory.GetFiles(maildir).Select(f => DecodeQuotedPrintable(File.ReadAllText(f))).SingleOrDefault(m => m.Contains(marker));
        }

        private static string DecodeQuotedPrintable(string text)
        {
            // Soft line breaks are removed first, so an encoded pair split across two lines joins
            // up again.
            text = Regex.Replace(text, "=\r?\n", "");
            var bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                // An equals sign followed by two hex digits becomes one byte. For example,
                // "=C3=87" gives bytes C3 87, which decode to Ç. Any other equals sign is kept as
                // it is.
                if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    // Other characters are re-encoded as UTF-8, so they sit in the same byte list
                    // as the decoded pairs.
                    bytes.AddRange(Encoding.UTF8.GetBytes(text.Substring(i, 1)));
                }
            }
            // Decoding the whole list at once rebuilds characters whose UTF-8 bytes came from
            // several encoded pairs.
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
