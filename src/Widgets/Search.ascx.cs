/*
 * Runs the article search named by the "q" query value and binds the results. Headings replace the
 * descriptions, the no-results literal shows when nothing matches, and the pager shows only when
 * the results overflow one page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZAdmin;
using Utils;
using MethodExtensions;
using System.Data;

public partial class widgets_Search : System.Web.UI.UserControl
{
    public string SubstringWithWords(string s)
    {
        // Strips HTML, trims, cuts to 500 via SubStringKeepWords, trims again and always appends "
        // ...".
        return s.StripHtml().Trim().SubStringKeepWords(500).Trim() + " ...";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //we are using viewstate for this page

        if (IsPostBack)
        {
            return;
        }

        litNoArticles.Visible = false;
        
        string keywords = Request.QueryString["q"];

        if (string.IsNullOrEmpty(keywords))
        {
            // With no keywords the search is skipped, and the no-results literal stays hidden.
            return;
        }

       // The keywords are HTML-encoded because they come straight from the URL and are echoed into
       // the page.
       litKeywords.Text = Server.HtmlEncode(keywords);

        DataTable articles = Articles.SearchArticles(keywords);

        for (int i = 0; i < articles.Rows.Count; i++)
        {
            string h = articles.Rows[i]["heading"].ToString().Trim();
            if (h.Length == 0)
            {
                h = "Article Detail";
            }

            // The description column is overwritten with the heading, falling back to "Article
            // Detail" when the heading is blank.
            articles.Rows[i]["description"] = h;
        }

        repArticles.DataSource = articles;
        repArticles.DataBind();

        if (articles.Rows.Count == 0)
        {
            litNoArticles.Visible = true;
        }
        
        // With a page size of 10, exactly 10 results hide the pager and 11 show it.
        zpager.Visible = articles.Rows.Count > zpager.PageSize;

    }
}
