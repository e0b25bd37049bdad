namespace DaldaTia.UserControls
{
    public partial class AboneFormu
    {
        protected global::System.Web.UI.WebControls.MultiView mvMain;
        protected global::System.Web.UI.WebControls.TextBox txtAboneName;
        protected global::System.Web.UI.WebControls.TextBox txtAboneLastName;
        protected global::System.Web.UI.WebControls.TextBox txtAboneMail;
        protected global::System.Web.UI.WebControls.TextBox txtAboneKurum;
        protected global::System.Web.UI.WebControls.Button btnSend;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtBotCheck;
        protected global::System.Web.UI.WebControls.HiddenField hidRecipients;
    }
}
