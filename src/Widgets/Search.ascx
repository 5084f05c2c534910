<%@ Control Language="C#" AutoEventWireup="true" CodeFile="Search.ascx.cs" Inherits="widgets_Search" %>
<%@ Register TagPrefix="zadmin" Namespace="ZAdmin" %>
<% if (!string.IsNullOrEmpty(Request.QueryString["q"])) { %>
<div class="search-results">
   <h3>Search results for "<asp:Literal ID="litKeywords" runat="server" />"</h3>
   <asp:Literal ID="litNoArticles" runat="server" Text="<p class=&quot;no-articles&quot;>No articles were found.</p>" />
   <asp:Repeater ID="repArticles" runat="server">
      <ItemTemplate>
   <div class="search-result">
      <h4><a href="Detail.aspx?ID=<%# Eval("id") %>&title=<%# HttpUtility.UrlEncode(Eval("description").ToString()) %>"><%# Server.HtmlEncode(Eval("title").ToString()) %></a></h4>
      <p><%# SubstringWithWords(Eval("text").ToString()) %></p>
   </div>
      </ItemTemplate>
   </asp:Repeater>
   <zadmin:Pager ID="zpager" runat="server" PageSize="10" PagedControlID="repArticles" />
</div>
<% } %>
