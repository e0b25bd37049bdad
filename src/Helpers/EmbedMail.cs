/*
 * Builds and sends an HTML mail from a template file. The constructor reads the template and
 * rewrites each img, embed or bgsound src that points to a local file into a cid: reference,
 * queuing the file as a LinkedResource. Callers then fill ReplacementTable and Subject and call
 * SendMail once. SendMail swaps [Key] tokens for their values, attaches the queued images to an
 * HTML alternate view and sends through SmtpClient. It logs each recipient via DataRepository and
 * disposes the message and images whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace DaldaTia.Helpers
{
    public  class EmbedMail
    {
        /// <summary>
        /// Prefix for generated content ids: with _lastCid the first image becomes ContentId_0 and
        /// the next ContentId_1.
        /// </summary>
        private const string CidStr = "ContentId_";
        public string Subject { get; set; }

        /// <summary>
        /// Keys are token names without brackets. The comparer treats keys that differ only in case
        /// as duplicates, but the text substitution itself is case-sensitive.
        /// </summary>
        public readonly Dictionary<string, string> ReplacementTable = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps each src value already embedded to its content id, so a repeated image is attached
        /// only once.
        /// </summary>
        private Dictionary<string, string> _imgCidDic = new Dictionary<string, string>();
        private List<LinkedResource> _linkedresources = new List<LinkedResource>();
        /// <summary>
        /// Template text after src rewriting but before token replacement; SendMail replaces tokens
        /// in a new string and leaves this one unchanged.
        /// </summary>
        private readonly string _mailcontent;
        private MailMessage Msg { get; set; }
        private string TemplatePath { get; set; }
        private int _lastCid;

        public EmbedMail(string templatepath)
        {
            if (!System.IO.File.Exists(templatepath))
            {
                // A missing template fails here, before any message or image is created.
                throw new ArgumentException("File not found");
            }
            TemplatePath = templatepath;
            Msg = new MailMessage();
            string templatedata = System.IO.File.ReadAllText(templatepath);

            Msg.SubjectEncoding = Encoding.UTF8;
            Msg.BodyEncoding = Encoding.UTF8;

            // Subject is still unset at this point; SendMail assigns the real subject later.
            Msg.Subject = Subject;
            // The lookbehind and lookahead are zero-width, so m.Value is only the URL between the
            // quotes, and <img src="logo.png"> becomes <img src="cid:ContentId_0">.
            // ResolveImageSource runs during this call, so images are queued in template order.
            _mailcontent = Regex.Replace(templatedata, "(?<=<(img|embed|bgsound)\\s+[^>]*?src=(?<q>['\"]))(?<url>.+?)(?=\\k<q>)", m => ResolveImageSource(m.Value), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// Returns the trimmed text of the first &lt;title&gt; element, or an empty string. The tag
        /// match is case-sensitive, so &lt;TITLE&gt; is not found.
        /// </summary>
        private static string GetTitle(string txt)
        {
            var match = Regex.Match(txt, "<title>\\s*(.+?)\\s*</title>");
            if (!match.Success)
            {
                return "";
            }
            return match.Groups[1].Value.Trim();
        }

        /// <summary>
        /// An empty mimetype falls back to application/octet-stream, and an empty cid leaves the
        /// LinkedResource with its own generated id.
        /// </summary>
        private void AddAttachment(string filename, string mimetype = "", string cid = "")
        {
            if (string.IsNullOrEmpty(mimetype))
            {
                mimetype = System.Net.Mime.MediaTypeNames.Application.Octet;
            }
            LinkedResource linkedresource = new LinkedResource(filename, new System.Net.Mime.ContentType(mimetype));
            if (!string.IsNullOrEmpty(cid))
            {
                linkedresource.ContentId = cid;
            }
            _linkedresources.Add(linkedresource);
        }

        /// <summary>
        /// Returns true only when the SMTP send succeeds; any other failure returns false with
        /// the reason in errorstr.
        /// </summary>
        public bool SendMail(string frmmail, string fromname, List<string> to, string toname, string replyToMail, out string errorstr)
        {
            errorstr = "";
            try
            {
                // Tokens are replaced only now, so ReplacementTable entries added after
                // construction still apply.
                string resultmail = DoContentReplace(_mailcontent);
                AlternateView avHtml = AlternateView.CreateAlternateViewFromString(resultmail, Encoding.UTF8, System.Net.Mime.MediaTypeNames.Text.Html);
                avHtml.TransferEncoding = System.Net.Mime.TransferEncoding.QuotedPrintable;
                foreach (LinkedResource linkedResource in _linkedresources)
                {
                    avHtml.LinkedResources.Add(linkedResource);
                }
                Msg.Body = resultmail;
                Msg.AlternateViews.Clear();
                Msg.AlternateViews.Add(avHtml);
                Msg.IsBodyHtml = true;
                // An empty Subject falls back to the template's <title> after replacement, so
                // tokens inside the title are filled.
                Msg.Subject = string.IsNullOrEmpty(Subject) ? GetTitle(resultmail) : Subject;
                // The message and its images are disposed at the end, so one instance sends once.
                to.ForEach(x => Msg.To.Add(new MailAddress(x)));
                if (!string.IsNullOrEmpty(frmmail))
                {
                    Msg.From = new MailAddress(frmmail);
                }
                // The display name is combined with whichever From address is set at this point.
                if (!string.IsNullOrEmpty(fromname))
                {
                    Msg.From = new MailAddress(Msg.From.Address, fromname);
                }
                bool result = false;
                try
                {
                    if (!string.IsNullOrEmpty(replyToMail))
                        Msg.ReplyToList.Add(replyToMail);
                    // The parameterless SmtpClient takes its settings from the mailSettings
                    // configuration; Timeout is in milliseconds, here 15 seconds.
                    using (SmtpClient client = new SmtpClient() { Timeout = 15000 })
                        client.Send(Msg);
                    result = true;
                    // Logging happens only after Send returns, one row per To address, with the
                    // subject also stored as the reason.
                    foreach (MailAddress recipient in Msg.To)
                    {
                        DataRepository.MailLog_Save(Msg.Subject, recipient.Address, Msg.Subject, Msg.Body, true);
                    }
                }
                catch (Exception ex1)
                {
                    errorstr = ex1.Message;
                    // A send failure is logged for every recipient, with the outer exception
                    // message and any inner exception message joined by "; ".
                    foreach (MailAddress recipient in Msg.To)
                    {
                        DataRepository.MailLog_Save(Msg.Subject, recipient.Address, Msg.Subject, Msg.Body, false, ex1.Message + "; " + ex1.InnerException?.Message);
                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                errorstr = ex.Message;
                return false;
            }
            finally
            {
                Msg.Dispose();
                _linkedresources.ForEach(x => x.Dispose());
            }
        }
        private string DoContentReplace(string originaltxt)
        {
            string retvalue = originaltxt;
            if (ReplacementTable == null)
            {
                return retvalue;
            }
            foreach (var keyValuePair in ReplacementTable)
            {
                retvalue = retvalue.Replace("[" + keyValuePair.Key + "]", keyValuePair.Value);
            }
            return retvalue;
        }

        private string ResolveImageSource(string p)
        {
            if (p.StartsWith("http://"))
            {
                return p;
            }
            if (p.StartsWith("https://"))
            {
                return p;
            }
            if (_imgCidDic.ContainsKey(p))
            {
                return "cid:" + _imgCidDic[p];
            }
            // Relative sources resolve against the template's folder with a backslash join, so
            // images/logo.png is looked up beside the template.
            string path = System.IO.Path.GetDirectoryName(TemplatePath);
            string imagepath = path + "\\" + p;
            if (!System.IO.File.Exists(imagepath))
            {
                // A missing file gets a _XXX_ prefix and no attachment, leaving a marker in the
                // src attribute of the sent HTML.
                return "_XXX_" + p;
            }
            string cid = CidStr + _lastCid++;
            _imgCidDic.Add(p, cid);
            string mimetype = MimeAssistant.GetMimeType(imagepath);
            AddAttachment(imagepath, mimetype, cid);
            return "cid:" + cid;
        }
    }
}
