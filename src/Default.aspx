<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Home" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
</asp:Content>
