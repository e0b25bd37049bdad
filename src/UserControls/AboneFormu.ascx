<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="AboneFormu.ascx.cs" Inherits="DaldaTia.UserControls.AboneFormu" %>
<asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
    <asp:View runat="server">
        <script src="https://www.google.com/recaptcha/api.js" async defer></script>
        <p><label>Adınız <asp:TextBox ID="txtAboneName" runat="server" /></label></p>
        <p><label>Soyadınız <asp:TextBox ID="txtAboneLastName" runat="server" /></label></p>
        <p><label>E-posta <asp:TextBox ID="txtAboneMail" runat="server" /></label></p>
        <p><label>Kurum <asp:TextBox ID="txtAboneKurum" runat="server" /></label></p>
        <asp:TextBox ID="txtBotCheck" runat="server" style="display:none" />
        <asp:HiddenField ID="hidRecipients" runat="server" />
        <div class="g-recaptcha" data-sitekey="recaptcha-site-key"></div>
        <asp:Button ID="btnSend" runat="server" Text="Gönder" OnClick="btnSend_Click" />
        <asp:Label ID="lblMessage" runat="server" />
    </asp:View>
    <asp:View runat="server">
        <p>Teşekkürler, aboneliğiniz alındı.</p>
    </asp:View>
</asp:MultiView>
