<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Article" %>
<%@ Import Namespace="System.Data" %>
<%@ Register Src="~/Widgets/ArticlePresenter.ascx" TagPrefix="widget" TagName="ArticlePresenter" %>
<script runat="server">
   protected void Page_Load(object sender, EventArgs e)
   {
      int id;
      if (!int.TryParse(Request.QueryString["ID"], out id)) return;

      DataRow article = ZAdmin.Articles.GetArticleByID(id);
      if (article == null) return;

      this.Title = article["title"].ToString();
      this.litTitle.Text = Server.HtmlEncode(article["title"].ToString());
      this.Presenter.ParseArticle(article["text"].ToString());
   }
</script>
<asp:Content ContentPlaceHolderID="Content" runat="server">
   <h1><asp:Literal ID="litTitle" runat="server" /></h1>
   <widget:ArticlePresenter ID="Presenter" runat="server" />
</asp:Content>
