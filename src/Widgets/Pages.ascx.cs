/*
 * Builds the site's navigation list, once per first request, since postbacks rely on view state.
 * It loads the pages table and adds a "classbyindex" column holding each row's 1-based position,
 * its page id and, where they apply, "selected" and "last". When friendly URLs are off, it
 * rewrites page_id into a "Pages.aspx?" link. The table is then bound to the repeater and kept in
 * Session. The Home item is rendered separately and is marked selected only when the URL has no
 * query string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZAdmin;
using System.Data;
using Utils;

public partial class widgets_Pages : System.Web.UI.UserControl
{
    protected void Page_Init(object sender, EventArgs e)
    {
        //we are using viewstate for this page

        if (IsPostBack)
        {
            return;
        }

        DataTable pgs = Pages.GetPages();

        pgs.Columns.Add("classbyindex");

        // Any query string at all means a specific page is shown, so Home loses "selected".
        if (Request.QueryString.Count == 0)
        {
            litHome.Text = "<li class=\"selected first\"><a href=\"Default.aspx\">Home</a></li>";
        }
        else
        {
            litHome.Text = "<li class=\"first\"><a href=\"Default.aspx\">Home</a></li>";
        }

        //Is friendly url in use?

        bool friendlyUrlInUse = false;

        DataTable config = Configuration.GetConfigurationValue("friendly_url");

        if (config.Rows.Count > 0)
        {
            // Only a first row whose value reads "true" after trimming, in any case, turns
            // friendly URLs on; no row leaves them off.
            friendlyUrlInUse = config.Rows[0]["value"].ToString().Trim().ToLower() == "true";
        }

        for (int i = 0; i < pgs.Rows.Count; i++)
        { 
            // For example, the third row with page_id "about" starts as "3 about", and becomes "3
            // about selected" on Pages.aspx?about.
            string classString = (i + 1).ToString() + " " + pgs.Rows[i]["page_id"].ToString().Trim();
            string pageID = pgs.Rows[i]["page_id"].ToString().Trim();

            string theValue = string.Empty;
            if (Request.QueryString.Keys.Count > 0)
            {
                // The current page id is taken as the first query-string value, whatever its key.
                theValue = (Request.QueryString[0] != null) ? Request.QueryString[0] : string.Empty;
            }
            if (pageID == theValue && Misc.GetCurrentPageName().ToLower() == "pages.aspx")
            {
                classString += " selected";
            }

            if (i == pgs.Rows.Count - 1)
            {
                classString += " last";
            }
            pgs.Rows[i]["classbyindex"] = classString;

            // Use plain page links when friendly url is not enabled in the configuration

            if (!friendlyUrlInUse)
            {
                // This rewrite runs after the class string is built, so the CSS class keeps the
                // bare id while the link gets the full URL.
                pgs.Rows[i]["page_id"] = "Pages.aspx?" + pageID;
            }
        }

        repPages.DataSource = pgs;
        repPages.DataBind();

		// Session receives the table after the rewrite, so it holds the same link values the
		// repeater shows.
		Session["Pages"] = pgs;
    }
}
