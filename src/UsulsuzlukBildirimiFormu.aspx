<%-- Stand-in for the Umbraco content page that places this control through a macro. --%>
<%@ Page Language="C#" %>
<%@ Register TagPrefix="uc" TagName="UsulsuzlukBildirimiFormu" Src="~/UserControls/UsulsuzlukBildirimiFormu.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>UsulsuzlukBildirimiFormu</title></head>
<body>
    <form id="form1" runat="server">
        <uc:UsulsuzlukBildirimiFormu ID="Form" runat="server" />
    </form>
</body>
</html>
