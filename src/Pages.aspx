<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Pages" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
</asp:Content>
