<%@ Control Language="C#" AutoEventWireup="true" CodeFile="ArticlesList.ascx.cs" Inherits="widgets_ArticlesList" %>
<asp:PlaceHolder ID="phArticlesList" runat="server" Visible="false">
<div class="articles-list">
   <asp:PlaceHolder ID="phLeading" runat="server">
   <div class="leading-items">
      <asp:Literal ID="litLeading" runat="server"><div class="leading-item item-{2}">
{0}
{3}
<div class="summary">{1}</div>
</div></asp:Literal>
   </div>
   </asp:PlaceHolder>
   <asp:PlaceHolder ID="phIntro" runat="server">
   <div class="intro-items">
      <asp:Literal ID="litIntro" runat="server"><div class="intro-item item-{2}">{3}
{0}
{4}
<div class="summary">{1}</div>
</div></asp:Literal>
   </div>
   </asp:PlaceHolder>
   <asp:PlaceHolder ID="phLinks" runat="server">
   <ul class="links-items">
      <asp:Literal ID="litLinks" runat="server"><li class="link-item item-{2}"><a href="{0}">{1}</a></li></asp:Literal>
   </ul>
   </asp:PlaceHolder>
   <asp:PlaceHolder ID="phPagination" runat="server">
   <div class="pagination">
      <asp:Literal ID="litPagination" runat="server">{0}
<ul>
{1}</ul></asp:Literal>
   </div>
   </asp:PlaceHolder>
</div>
</asp:PlaceHolder>
