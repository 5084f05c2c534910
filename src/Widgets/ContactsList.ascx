<%@ Control Language="C#" AutoEventWireup="true" CodeFile="ContactsList.ascx.cs" Inherits="widgets_ContactsList" %>
<asp:PlaceHolder ID="phCL" runat="server">
<div class="contacts-list">
<asp:Literal ID="litContactsList" runat="server" />
<asp:PlaceHolder ID="phPagination" runat="server">
   <div class="pagination">
      <asp:Literal ID="litPagination" runat="server">{0}
<ul>
{1}</ul></asp:Literal>
   </div>
</asp:PlaceHolder>
</div>
</asp:PlaceHolder>
