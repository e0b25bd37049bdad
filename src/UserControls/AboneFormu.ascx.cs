/*
 * Handles the subscription form. On submit it checks reCAPTCHA and the email, fills the
 * aboneOl.htm template with the HTML-encoded fields, and mails it to the addresses in the
 * FormToMailAbone app setting. Success switches the MultiView to its second view; a send failure
 * writes the SMTP error into the response.
 */
using System;
using System.Net.Mail;
using System.Web;
using Umbraco.Web;
using Umbraco.Core.Models;
using DaldaTia.Helpers;
using System.Web.Hosting;
using Umbraco.Core.IO;

namespace DaldaTia.UserControls
{
    public partial class AboneFormu : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSend_Click(object sender, EventArgs e)
        {

            // Request.Form lookups ignore case, so this reads the widget's g-recaptcha-response
            // field.
            string captcha = Request.Form["g-Recaptcha-Response"];
            bool captchaResult = DaldaTia.Helpers.General.ReCaptchaValidate(captcha);
            if (!captchaResult)
            {
                lblMessage.Text = "Captcha doğrulanmadı!";
                return;
            }

            // Each failed check sets the label and returns before the template is loaded, so
            // nothing is sent or logged.
            if (!txtAboneMail.Text.IsValidEmailAddress())
            {
                lblMessage.Text = "Emailiniz doğrulanmadı!";
                return;
            }

            string templatePath = System.Web.Hosting.HostingEnvironment.MapPath("~/mailTemplates/aboneOl.htm");
            EmbedMail embedMail = new EmbedMail(templatePath);

            // Values are HTML-encoded because they land in the HTML body; each key fills the
            // matching [Key] token in the template.
            embedMail.ReplacementTable.Add("AboneName", HttpUtility.HtmlEncode(txtAboneName.Text));
            embedMail.ReplacementTable.Add("AboneLastName", HttpUtility.HtmlEncode(txtAboneLastName.Text));
            embedMail.ReplacementTable.Add("AboneMail", HttpUtility.HtmlEncode(txtAboneMail.Text));
            embedMail.ReplacementTable.Add("AboneKurum", HttpUtility.HtmlEncode(txtAboneKurum.Text));

            embedMail.Subject = "Abone Ol - www.agency.example";
            string errorStr;
            if (!embedMail.SendMail(General.GetSenderEmail(), "agency.example Web Mail", General.GetToMail("FormToMailAbone"), "", "", out errorStr))
            {
                HttpContext.Current.Response.Write("<b>SMTP Error:</b>" + errorStr + "<br/>");
                return;
            }

            mvMain.ActiveViewIndex = 1;
        }
    }
}
