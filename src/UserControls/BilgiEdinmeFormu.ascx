<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="BilgiEdinmeFormu.ascx.cs" Inherits="DaldaTia.UserControls.BilgiEdinmeFormu" %>
<asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
    <asp:View runat="server">
        <script src="https://www.google.com/recaptcha/api.js" async defer></script>
        <p>
            <asp:RadioButton ID="txtGercekKisi" runat="server" GroupName="KisiTipi" Text="Gerçek Kişi" />
            <asp:RadioButton ID="txtTuzelKisi" runat="server" GroupName="KisiTipi" Text="Tüzel Kişi" />
        </p>
        <p><label>Adı <asp:TextBox ID="txtFirstName" runat="server" /></label></p>
        <p><label>Soyadı <asp:TextBox ID="txtLastName" runat="server" /></label></p>
        <p><label>Adres <asp:TextBox ID="txtAdress" runat="server" TextMode="MultiLine" /></label></p>
        <p><label>TC Kimlik No <asp:TextBox ID="txtTcNo" runat="server" MaxLength="11" /></label></p>
        <p><label>Faks <asp:TextBox ID="txtFaxNo" runat="server" /></label></p>
        <p><label>E-posta <asp:TextBox ID="txtEmail" runat="server" /></label></p>
        <p>Cevap almak istediğiniz yol:
            <asp:RadioButton ID="txtRadioEPosta" runat="server" GroupName="IletisimTipi" Text="E-Posta" />
            <asp:RadioButton ID="txtRadioFax" runat="server" GroupName="IletisimTipi" Text="Fax" />
            <asp:RadioButton ID="txtRadioPosta" runat="server" GroupName="IletisimTipi" Text="Posta" />
        </p>
        <p><label>Talebiniz <asp:TextBox ID="txtNotes" runat="server" TextMode="MultiLine" /></label></p>
        <asp:TextBox ID="txtBotCheck" runat="server" style="display:none" />
        <asp:HiddenField ID="hidRecipients" runat="server" />
        <div class="g-recaptcha" data-sitekey="recaptcha-site-key"></div>
        <asp:Button ID="btnSend" runat="server" Text="Gönder" OnClick="btnSend_Click" />
        <asp:Label ID="lblMessage" runat="server" />
    </asp:View>
    <asp:View runat="server">
        <p>Teşekkürler, başvurunuz alındı.</p>
    </asp:View>
</asp:MultiView>
