<%@ Control Language="C#" AutoEventWireup="true" CodeFile="Pages_Footer.ascx.cs" Inherits="widgets_Pages_Footer" %>
<ul class="pages-footer">
   <asp:Repeater ID="repPages" runat="server">
      <ItemTemplate>
   <li class="<%# Eval("classbyindex") %>"><a href="<%# Eval("page_id") %>"><%# Server.HtmlEncode(Eval("title").ToString()) %></a></li>
      </ItemTemplate>
   </asp:Repeater>
</ul>
