<%@ Control Language="C#" AutoEventWireup="true" CodeFile="Popular.ascx.cs" Inherits="widgets_Popular" %>
<ul class="popular">
   <asp:Repeater ID="repPopular" runat="server">
      <ItemTemplate>
   <li class="<%# Eval("classbyindex") %>"><a href="Detail.aspx?ID=<%# Eval("ID") %>"><%# Server.HtmlEncode(Eval("title").ToString()) %></a></li>
      </ItemTemplate>
   </asp:Repeater>
</ul>
