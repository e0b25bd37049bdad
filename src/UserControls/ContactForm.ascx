<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ContactForm.ascx.cs" Inherits="DaldaTia.UserControls.ContactForm" %>
<asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
    <asp:View runat="server">
        <script src="https://www.google.com/recaptcha/api.js" async defer></script>
        <p><label>Name Surname <asp:TextBox ID="txtInvestorNameSurname" runat="server" /></label></p>
        <p><label>Country <asp:TextBox ID="txtCountry" runat="server" /></label></p>
        <p><label>Contact Address <asp:TextBox ID="txtContactAddress" runat="server" /></label></p>
        <p><label>Work Phone <asp:TextBox ID="txtWorkPhoneNumber" runat="server" /></label></p>
        <p><label>Cell Phone <asp:TextBox ID="txtCellPhoneNumber" runat="server" /></label></p>
        <p><label>E-mail <asp:TextBox ID="txtEmail" runat="server" /></label></p>
        <p><label>Company Name <asp:TextBox ID="txtCompanyName" runat="server" /></label></p>
        <p><label>Founding Year of the Company <asp:TextBox ID="txtFoundingCompany" runat="server" /></label></p>
        <p><label>Number of Employees <asp:TextBox ID="txtNumberofEmployees" runat="server" /></label></p>
        <p><label>Web Site <asp:TextBox ID="txtWebSiteCompany" runat="server" /></label></p>
        <p><label>Investment Sector <asp:TextBox ID="txtInvestmentSector" runat="server" /></label></p>
        <p><label>Budget <asp:TextBox ID="txtBudget" runat="server" /></label></p>
        <p><label>Estimated Start <asp:TextBox ID="txtEstimated" runat="server" /></label></p>
        <p><label>Employment <asp:TextBox ID="txtEmployment" runat="server" /></label></p>
        <p>Do you have a Turkish residency permit?
            <asp:RadioButtonList ID="cbTurkishResidencyPermit" runat="server" RepeatDirection="Horizontal"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
        </p>
        <p>Will you employ foreign staff?
            <asp:RadioButtonList ID="cbForeignEmployee" runat="server" RepeatDirection="Horizontal"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
        </p>
        <p>Is the investment located in Istanbul?
            <asp:RadioButtonList ID="cbInvestmentLocationIstanbul" runat="server" RepeatDirection="Horizontal"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
        </p>
        <p>Do you need help establishing a company?
            <asp:RadioButtonList ID="cbCompanyEstablishment" runat="server" RepeatDirection="Horizontal"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
        </p>
        <p>Do you need legal permissions?
            <asp:RadioButtonList ID="cbLegalPermission" runat="server" RepeatDirection="Horizontal"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList>
        </p>
        <asp:TextBox ID="txtBotCheck" runat="server" style="display:none" />
        <asp:HiddenField ID="hidRecipients" runat="server" />
        <div class="g-recaptcha" data-sitekey="recaptcha-site-key"></div>
        <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
        <asp:Label ID="lblMessage" runat="server" />
    </asp:View>
    <asp:View runat="server">
        <p>Thank you, your message has been sent.</p>
    </asp:View>
</asp:MultiView>
