/*
 * Handles the information request form. On submit it checks reCAPTCHA, the identity number via
 * TcDogrula and the email, then fills the bilgiEdinmeFormu.htm template with the encoded fields
 * plus the chosen person type and contact channel. The mail goes to the FormToMailInvest
 * recipients. Success shows the MultiView's second view, and a send failure writes the SMTP error
 * into the response.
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
    public partial class BilgiEdinmeFormu : System.Web.UI.UserControl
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

                // The number is checked exactly as entered, so spaces or any other characters make
                // it fail.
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

                string templatePath = System.Web.Hosting.HostingEnvironment.MapPath("~/mailTemplates/bilgiEdinmeFormu.htm");
                EmbedMail embedMail = new EmbedMail(templatePath);

                embedMail.ReplacementTable.Add("FirstName", HttpUtility.HtmlEncode(txtFirstName.Text));
                embedMail.ReplacementTable.Add("LastName", HttpUtility.HtmlEncode(txtLastName.Text));
                embedMail.ReplacementTable.Add("Adress", HttpUtility.HtmlEncode(txtAdress.Text));
                embedMail.ReplacementTable.Add("TcNo", HttpUtility.HtmlEncode(txtTcNo.Text));
                embedMail.ReplacementTable.Add("FaxNo", HttpUtility.HtmlEncode(txtFaxNo.Text));
                embedMail.ReplacementTable.Add("Email", HttpUtility.HtmlEncode(txtEmail.Text));

                // Any state other than txtGercekKisi checked, including neither radio checked,
                // reports the legal-entity text.
                string formType = txtGercekKisi.Checked ? "Gerçek Kisi" : "Tüzel Kişi";
                // This value and ContactType are fixed strings chosen by the code, so they are
                // added without encoding.
                embedMail.ReplacementTable.Add("FormType", formType);

                // The first checked channel wins, in the order E-Posta, Fax, Posta; with none
                // checked the token becomes empty.
                string contactType = txtRadioEPosta.Checked ? "E-Posta" : (txtRadioFax.Checked ? "Fax" : (txtRadioPosta.Checked ? "Posta" : ""));
                embedMail.ReplacementTable.Add("ContactType", contactType);

                embedMail.ReplacementTable.Add("Notes", HttpUtility.HtmlEncode(txtNotes.Text));

                embedMail.Subject = "Bilgi Edinme - agency.example";
                string errorStr;
                // toname and replyToMail are passed empty, so no reply-to address is added.
                if (!embedMail.SendMail(General.GetSenderEmail(), "agency.example Web Mail", General.GetToMail("FormToMailInvest"), "", "", out errorStr))
                {
                    HttpContext.Current.Response.Write("<b>SMTP Error:</b>" + errorStr + "<br/>");
                    return;
                }

                // Reached only when SendMail returns true.
                mvMain.ActiveViewIndex = 1;
            }
        }
    }
