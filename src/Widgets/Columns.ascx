<%@ Control Language="C#" AutoEventWireup="true" CodeFile="Columns.ascx.cs" Inherits="widgets_Columns" %>
<ul class="columns">
   <asp:Repeater ID="repColumns" runat="server">
      <ItemTemplate>
   <li class="<%# Eval("classbyindex") %>"><%# Server.HtmlEncode(Eval("name").ToString()) %></li>
      </ItemTemplate>
   </asp:Repeater>
</ul>
