<%@ Control Language="C#" AutoEventWireup="true" CodeFile="ArticlePresenter.ascx.cs" Inherits="widgets_ArticlePresenter" %>
<div class="article">
<asp:Literal ID="litArticle" runat="server" />
</div>
<asp:PlaceHolder ID="phModules" runat="server" />
