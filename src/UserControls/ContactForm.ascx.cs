/*
 * Handles the investor contact form. On submit it checks reCAPTCHA and the email, then fills the
 * investContact.htm template with encoded text fields and radio-list answers. It mails the result
 * to the FormToMailInvest recipients. Unlike the information forms it has no identity number
 * check. Success shows the MultiView's second view; a send failure writes the SMTP error into the
 * response and leaves the form in place.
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
    public partial class ContactForm : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnSend_Click(object sender, EventArgs e)
        {

            // The form collection is case-insensitive, so this key reads the reCAPTCHA response
            // field the widget posts.
            string captcha = Request.Form["g-Recaptcha-Response"];
            bool captchaResult = DaldaTia.Helpers.General.ReCaptchaValidate(captcha);
            if (!captchaResult)
            {
                lblMessage.Text = "Captcha doğrulanmadı!";
                return;
            }
                      
            // Only the email is validated; the phone fields are passed through without TelDogrula.
            if (!txtEmail.Text.IsValidEmailAddress())
            {
                lblMessage.Text = "Emailiniz doğrulanmadı!";
                return;
            }

            string templatePath = System.Web.Hosting.HostingEnvironment.MapPath("~/mailTemplates/investContact.htm");
            EmbedMail embedMail = new EmbedMail(templatePath);

            // Every key must be unique in ReplacementTable, since Add throws on a duplicate,
            // ignoring case.
            embedMail.ReplacementTable.Add("InvestorNameSurname", HttpUtility.HtmlEncode(txtInvestorNameSurname.Text));
            embedMail.ReplacementTable.Add("Country", HttpUtility.HtmlEncode(txtCountry.Text));
            embedMail.ReplacementTable.Add("ContactAddress", HttpUtility.HtmlEncode(txtContactAddress.Text));
            embedMail.ReplacementTable.Add("WorkPhoneNumber", HttpUtility.HtmlEncode(txtWorkPhoneNumber.Text));
            embedMail.ReplacementTable.Add("CellPhoneNumber", HttpUtility.HtmlEncode(txtCellPhoneNumber.Text));
            embedMail.ReplacementTable.Add("Email", HttpUtility.HtmlEncode(txtEmail.Text));

            embedMail.ReplacementTable.Add("CompanyName", HttpUtility.HtmlEncode(txtCompanyName.Text));
            embedMail.ReplacementTable.Add("FoundingCompany", HttpUtility.HtmlEncode(txtFoundingCompany.Text));
            embedMail.ReplacementTable.Add("NumberofEmployees", HttpUtility.HtmlEncode(txtNumberofEmployees.Text));
            embedMail.ReplacementTable.Add("WebSiteCompany", HttpUtility.HtmlEncode(txtWebSiteCompany.Text));
            embedMail.ReplacementTable.Add("InvestmentSector", HttpUtility.HtmlEncode(txtInvestmentSector.Text));
            embedMail.ReplacementTable.Add("Budget", HttpUtility.HtmlEncode(txtBudget.Text));
            embedMail.ReplacementTable.Add("Estimated", HttpUtility.HtmlEncode(txtEstimated.Text));
            embedMail.ReplacementTable.Add("Employment", HttpUtility.HtmlEncode(txtEmployment.Text));
            // SelectedValue is an empty string when no option is picked, so the matching token is
            // filled with nothing.
            embedMail.ReplacementTable.Add("TurkishResidencyPermit", HttpUtility.HtmlEncode(cbTurkishResidencyPermit.SelectedValue));
            embedMail.ReplacementTable.Add("ForeignEmployee", HttpUtility.HtmlEncode(cbForeignEmployee.SelectedValue));
            embedMail.ReplacementTable.Add("InvestmentLocationIstanbul", HttpUtility.HtmlEncode(cbInvestmentLocationIstanbul.SelectedValue));
            embedMail.ReplacementTable.Add("CompanyEstablishment", HttpUtility.HtmlEncode(cbCompanyEstablishment.SelectedValue));
            embedMail.ReplacementTable.Add("LegalPermission", HttpUtility.HtmlEncode(cbLegalPermission.SelectedValue));

            // Setting an explicit subject means the template's <title> is not used.
            embedMail.Subject = "Contact - portal.example";
            string errorStr;
            // Shares the FormToMailInvest recipient list with the information and irregularity
            // forms.
            if (!embedMail.SendMail(General.GetSenderEmail(), "portal.example Web Mail", General.GetToMail("FormToMailInvest"), "", "", out errorStr))
            {
                HttpContext.Current.Response.Write("<b>SMTP Error:</b>" + errorStr + "<br/>");
                return;
            }

            mvMain.ActiveViewIndex = 1;
        }
    }
}
