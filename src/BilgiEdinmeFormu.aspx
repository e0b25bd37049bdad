<%-- Stand-in for the Umbraco content page that places this control through a macro. --%>
<%@ Page Language="C#" %>
<%@ Register TagPrefix="uc" TagName="BilgiEdinmeFormu" Src="~/UserControls/BilgiEdinmeFormu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>BilgiEdinmeFormu</title></head>
<body>
    <form id="form1" runat="server">
        <uc:BilgiEdinmeFormu ID="Form" runat="server" />
    </form>
</body>
</html>
