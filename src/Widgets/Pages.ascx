<%@ Control Language="C#" AutoEventWireup="true" CodeFile="Pages.ascx.cs" Inherits="widgets_Pages" %>
<ul class="pages">
   <asp:Literal ID="litHome" runat="server" />
   <asp:Repeater ID="repPages" runat="server">
      <ItemTemplate>
   <li class="<%# Eval("classbyindex") %>"><a href="<%# Eval("page_id") %>"><%# Server.HtmlEncode(Eval("title").ToString()) %></a></li>
      </ItemTemplate>
   </asp:Repeater>
</ul>
