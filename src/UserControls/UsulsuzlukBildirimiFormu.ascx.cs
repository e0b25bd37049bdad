/*
 * Handles the irregularity report form with the same checks and fields as the information request
 * form: reCAPTCHA, TcDogrula and email, then the encoded fields, person type and contact channel.
 * It reuses the bilgiEdinmeFormu.htm template and its tokens, so the two mails differ only by
 * subject line. It sends to the FormToMailInvest recipients.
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
    public partial class UsulsuzlukBildirimiFormu : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSend_Click(object sender, EventArgs e)
        {

            string captcha = Request.Form["g-Recaptcha-Response"];
            bool captchaResult = DaldaTia.Helpers.General.ReCaptchaValidate(captcha);
            if (!captchaResult)
            {
                lblMessage.Text = "Captcha doğrulanmadı!";
                return;
            }

            // Validations run in the order captcha, identity number, email; the first failure sets
            // the label and stops.
            if (!txtTcNo.Text.TcDogrula())
            {
                lblMessage.Text = "TC numaranız doğrulanmadı!";
                return;
            }

            if (!txtEmail.Text.IsValidEmailAddress())
            {
                lblMessage.Text = "Emailiniz doğrulanmadı!";
                return;
            }

            // This is the same template as the information request form, so the token names below
            // must match its [Key] placeholders.
            string templatePath = System.Web.Hosting.HostingEnvironment.MapPath("~/mailTemplates/bilgiEdinmeFormu.htm");
            EmbedMail embedMail = new EmbedMail(templatePath);

            embedMail.ReplacementTable.Add("FirstName", HttpUtility.HtmlEncode(txtFirstName.Text));
            embedMail.ReplacementTable.Add("LastName", HttpUtility.HtmlEncode(txtLastName.Text));
            embedMail.ReplacementTable.Add("Adress", HttpUtility.HtmlEncode(txtAdress.Text));
            embedMail.ReplacementTable.Add("TcNo", HttpUtility.HtmlEncode(txtTcNo.Text));
            embedMail.ReplacementTable.Add("FaxNo", HttpUtility.HtmlEncode(txtFaxNo.Text));
            embedMail.ReplacementTable.Add("Email", HttpUtility.HtmlEncode(txtEmail.Text));

            // Unchecked, or neither radio checked, selects the legal-entity text.
            string formType = txtGercekKisi.Checked ? "Gerçek Kisi" : "Tüzel Kişi";
            embedMail.ReplacementTable.Add("FormType", formType);

            // E-Posta takes priority over Fax, then Posta; with no selection the ContactType token
            // is emptied.
            string contactType = txtRadioEPosta.Checked ? "E-Posta" : (txtRadioFax.Checked ? "Fax" : (txtRadioPosta.Checked ? "Posta" : ""));
            embedMail.ReplacementTable.Add("ContactType", contactType);

            embedMail.ReplacementTable.Add("Notes", HttpUtility.HtmlEncode(txtNotes.Text));

            embedMail.Subject = "Usulsuzlük Bildiri Formu - agency.example";
            string errorStr;
            // Returns false on both build and send failures, and errorStr carries the exception
            // message.
            if (!embedMail.SendMail(General.GetSenderEmail(), "agency.example Web Mail", General.GetToMail("FormToMailInvest"), "", "", out errorStr))
            {
                HttpContext.Current.Response.Write("<b>SMTP Error:</b>" + errorStr + "<br/>");
                return;
            }

            // The success view appears only after the mail was handed to the SMTP server.
            mvMain.ActiveViewIndex = 1;
        }
    }
}
