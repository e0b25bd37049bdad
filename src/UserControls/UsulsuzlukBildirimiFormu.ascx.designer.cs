namespace DaldaTia.UserControls
{
    public partial class UsulsuzlukBildirimiFormu
    {
        protected global::System.Web.UI.WebControls.MultiView mvMain;
        protected global::System.Web.UI.WebControls.RadioButton txtGercekKisi;
        protected global::System.Web.UI.WebControls.RadioButton txtTuzelKisi;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtAdress;
        protected global::System.Web.UI.WebControls.TextBox txtTcNo;
        protected global::System.Web.UI.WebControls.TextBox txtFaxNo;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.RadioButton txtRadioEPosta;
        protected global::System.Web.UI.WebControls.RadioButton txtRadioFax;
        protected global::System.Web.UI.WebControls.RadioButton txtRadioPosta;
        protected global::System.Web.UI.WebControls.TextBox txtNotes;
        protected global::System.Web.UI.WebControls.Button btnSend;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtBotCheck;
        protected global::System.Web.UI.WebControls.HiddenField hidRecipients;
    }
}
