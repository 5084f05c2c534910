<%@ Control Language="C#" AutoEventWireup="true" CodeFile="WebLinks.ascx.cs" Inherits="widgets_WebLinks" %>
<ul class="web-links">
   <asp:Repeater ID="repLinks" runat="server" OnItemCommand="repLinks_ItemCommand">
      <ItemTemplate>
   <li><asp:LinkButton runat="server" CommandName="click" CommandArgument='<%# Eval("id") %>' Text='<%# Eval("favicon") + " " + Server.HtmlEncode(Eval("title").ToString()) %>' /></li>
      </ItemTemplate>
   </asp:Repeater>
</ul>
