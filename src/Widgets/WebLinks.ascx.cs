/*
 * Lists web links with an optional favicon and records clicks. On first load it fetches the links,
 * keeps the table in ViewState and adds an img tag per row based on its thumbnail setting. It then
 * binds the repeater. On postback, a "click" item command looks up the clicked id in that
 * ViewState table, records the click and redirects to the link's URL, so the page never has to
 * query for links on postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZAdmin;
using MethodExtensions;
using System.Data;
using System.Web.UI.HtmlControls;

public partial class widgets_WebLinks : System.Web.UI.UserControl
{
    private string getDomainName(string url)
    {
        Uri uri = new Uri(url);

        return uri.Host;
    }

    private void bindData()
    {
        DataTable links = WebLinks.GetWebLinks(false);

		// The table is kept so that repLinks_ItemCommand can map an id to its URL on postback.
		ViewState["web_links"] = links;

        links.Columns.Add("favicon");
        
        string faviconBase = "<img src='{0}' alt='favicon' style='width:16px; height:16px' />";

        for (int i = 0; i < links.Rows.Count; i++)
        {
            string url = links.Rows[i]["url"].ToString().Trim();
            string thumbnail = links.Rows[i]["thumbnail"].ToString().Trim().ToLower();
            string image = string.Empty;

            // Thumbnail values other than "favicon" and "default" leave the favicon cell as an
            // empty string.
            switch (thumbnail)
            {
                case "favicon":
                    {
                        string domain = getDomainName(url);

                        image = string.Format(faviconBase, "http://www.google.com/s2/favicons?domain=" + domain);
                        break;
                    }
                case "default":
                    {
                        image = string.Format(faviconBase, "images/DefaultFavicon.png");
                        break;
                    }
            }

            links.Rows[i]["favicon"] = image;
        }

        repLinks.DataSource = links;
        repLinks.DataBind();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //we are using viewstate for this page
        if (IsPostBack)
        {
            return;
        }

        bindData();
    }

    protected void repLinks_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "click")
        {
            // The argument is trimmed and compared as a string with each trimmed row id.
            string theValue = e.CommandArgument.ToString().Trim();

            DataTable sourceTable = ViewState["web_links"] as DataTable;

            // If the stored table is missing, the click is ignored and no redirect happens.
            if (sourceTable == null)
            {
                return;
            }

            foreach (DataRow row in sourceTable.Rows)
            {
                string rowID = row["id"].ToString().Trim();
                string url = row["url"].ToString().Trim();

                // Only the first row whose id matches is counted and followed.
                if (rowID == theValue)
                {
                    WebLinks.ClickWebLink(rowID.ToInt32());
                    Response.Redirect(url);
                    break;
                }
            }
        }
    }
}
