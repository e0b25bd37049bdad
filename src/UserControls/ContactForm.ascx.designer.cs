namespace DaldaTia.UserControls
{
    public partial class ContactForm
    {
        protected global::System.Web.UI.WebControls.MultiView mvMain;
        protected global::System.Web.UI.WebControls.TextBox txtInvestorNameSurname;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.TextBox txtContactAddress;
        protected global::System.Web.UI.WebControls.TextBox txtWorkPhoneNumber;
        protected global::System.Web.UI.WebControls.TextBox txtCellPhoneNumber;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtCompanyName;
        protected global::System.Web.UI.WebControls.TextBox txtFoundingCompany;
        protected global::System.Web.UI.WebControls.TextBox txtNumberofEmployees;
        protected global::System.Web.UI.WebControls.TextBox txtWebSiteCompany;
        protected global::System.Web.UI.WebControls.TextBox txtInvestmentSector;
        protected global::System.Web.UI.WebControls.TextBox txtBudget;
        protected global::System.Web.UI.WebControls.TextBox txtEstimated;
        protected global::System.Web.UI.WebControls.TextBox txtEmployment;
        protected global::System.Web.UI.WebControls.RadioButtonList cbTurkishResidencyPermit;
        protected global::System.Web.UI.WebControls.RadioButtonList cbForeignEmployee;
        protected global::System.Web.UI.WebControls.RadioButtonList cbInvestmentLocationIstanbul;
        protected global::System.Web.UI.WebControls.RadioButtonList cbCompanyEstablishment;
        protected global::System.Web.UI.WebControls.RadioButtonList cbLegalPermission;
        protected global::System.Web.UI.WebControls.Button btnSend;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtBotCheck;
        protected global::System.Web.UI.WebControls.HiddenField hidRecipients;
    }
}
