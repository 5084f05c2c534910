/*
 * Renders a list of published articles as a user control, in three sections (leading, intro and
 * links) with optional paging. A list definition row is either loaded by name or built in code
 * from the Categories value with fixed defaults. bindData turns that definition into a category
 * filter and a sort order, fetches the rows and hands them to displayData. Binding is triggered by
 * the Name setter, which the DataID setter also calls, so Categories must be set before Name or
 * DataID for it to take effect. displayData first drops the rows of earlier pages, then consumes
 * rows from the front of the table section by section, filling format templates held in literal
 * controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using MethodExtensions;


public partial class widgets_ArticlesList : System.Web.UI.UserControl
{
    /// <summary>
    /// The list name, kept in ViewState; an empty value means ad-hoc mode, where bindData builds
    /// the list from Categories alone.
    /// </summary>
    public string Name
    {
        get
        {
            if (ViewState["articleslist_name"] != null)
                return ViewState["articleslist_name"].ToString();
            return String.Empty;
        }
        set
        {
            ViewState["articleslist_name"] = value;
            // Every assignment rebinds immediately, so the values bindData reads (Categories,
            // DataID) have to be set before this one.
            bindData();
        }
    }
    /// <summary>
    /// Semicolon-separated category ids, kept in ViewState. When unset it reads as "-1", which
    /// bindData treats as all categories; setting it does not rebind.
    /// </summary>
    public string Categories
    {
        get
        {
            if (ViewState["al_categories"] != null)
                return ViewState["al_categories"].ToString();
            return "-1";
        }
        set { ViewState["al_categories"] = value; }
    }
    /// <summary>
    /// Id of a stored list definition; reads -1 when never set, and bindData uses that to decide
    /// whether Categories may override the stored categories.
    /// </summary>
    public int DataID
    {
        get
        {
            if (ViewState["DataID"] != null)
                return ViewState["DataID"].NullToZero();
            return -1;
        }
        set
        {
            // Stored before Name is assigned, because the Name setter runs bindData, which reads
            // DataID back.
            ViewState["DataID"] = value;
            DataRow row = ZAdmin.ArticlesList.GetArticlesListByID(value);
            // An unknown id clears Name, so the control then binds in ad-hoc mode from Categories.
            if (row == null)
            {
                Name = "";
                return;
            }
            // The row is looked up by id, but binding goes through the stored name, so bindData
            // fetches the definition a second time by that name.
            Name = row["name"].ToString().Trim();
        }
    }

    /// <summary>
    /// Builds the list definition and the article query, then renders. The placeholder stays hidden
    /// if ad-hoc mode has no categories, or if no category is a number.
    /// </summary>
    private void bindData()
    {
        // Hidden first so that every early return below leaves the list invisible; it is shown
        // again only after displayData has finished.
        phArticlesList.Visible = false;

        DataRow definition = null;
        string name = Name;
        if (name.Length == 0)
        {
            // ad-hoc mode
            // check if there are categories defined
            string cats = Categories.Trim();
            if (cats.Length == 0)
                return;

            // create a view with categories
            DataTable metaData = ZAdmin.ArticlesList.GetArticlesListMetaData();
            // NewRow gives a detached row with the schema of the stored lists, so displayData can
            // read it exactly like a loaded definition.
            definition = metaData.NewRow();

            // With these defaults a page holds 1 + 4 + 5 = 10 articles, intros are laid out in two
            // columns, and ordering "DD" sorts newest first.
            definition["categories"] = cats;
            definition["leading"] = 1;
            definition["intro"] = 4;
            definition["columns"] = 2;
            definition["links"] = 5;
            definition["ordering"] = "DD";
            definition["spaging"] = true;
            definition["stitle"] = true;
            definition["sclickable"] = true;
            definition["sauthor"] = false;
            definition["sdate"] = true;
            definition["shits"] = false;
            definition["hits_text"] = "";
            definition["sreadmore"] = true;
            definition["readmore_text"] = "";
            definition["spaging_results"] = true;
        }
        else
        {
            // normal mode
            definition = ZAdmin.ArticlesList.GetArticlesListByName(name);
            // in case categories were used, use them instead
            if (DataID != -1 && ViewState["al_categories"] != null)
            {
                // This override applies only when the list was chosen through DataID and
                // Categories was set explicitly; setting Name directly leaves DataID at -1 and
                // keeps the stored categories.
                definition["categories"] = Categories.Trim();
            }
        }

        // transform categories

        string filter = "1=1 AND published = 1";
        // Example: "3;7;x" yields "(column_id = 3 OR column_id = 7) AND published = 1", with the
        // unparsable "x" skipped.
        string filterCats = definition["categories"].ToString().Trim();
        // Any entry containing "-1" selects every category, published articles only. A substring
        // match means values such as "-12" hit this branch as well.
        if (filterCats.Contains("-1"))
        {
            // everything selected
            filter = "1=1 AND published = 1";
        }
        else
        {
            string[] cats = filterCats.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // mount the categories filter
            var builder = new StringBuilder();
            foreach (string cat in cats)
            {
                int categoryId;
                // Entries are trimmed before parsing, so spaces around the semicolons are
                // tolerated.
                if (int.TryParse(cat.Trim(), out categoryId))
                    builder.Append("column_id = " + categoryId + " OR ");
            }
            filter = builder.ToString().Trim();
            // If no entry parsed, there is nothing to list and the placeholder stays hidden.
            if (filter.Length == 0)
                return;

            // The loop leaves a trailing "OR"; it is cut here.
            if (filter.EndsWith("OR"))
                filter = filter.Remove(filter.LastIndexOf("OR"));
            // The parentheses keep the OR chain from binding to the published condition, so only
            // published rows of the listed categories match.
            filter = "(" + filter.Trim() + ") AND published = 1";
        }

        // transform ordering

        string order = "DATE DESC";
        // Codes are compared upper-cased, so "dd" works too; an empty or unknown code keeps the
        // default DATE DESC.
        string orderCat = definition["ordering"].ToString().Trim().ToUpper();
        switch (orderCat)
        {
            case "DD":
                order = "date DESC";
                break;
            case "DA":
                order = "date ASC";
                break;
            case "TA":
                order = "title ASC";
                break;
            case "TR":
                order = "title DESC";
                break;
            case "AA":
                order = "display_author ASC";
                break;
            case "AR":
                order = "display_author DESC";
                break;
            case "MC":
                order = "read_count DESC";
                break;
            case "LC":
                order = "read_count ASC";
                break;
        }
        // Example: categories "-1" with ordering "TA" fetch all published articles sorted by title
        // ascending.
        DataTable data = ZAdmin.Articles.GetArticles(filter, order);

        // displayData deletes rows from this table while rendering, so the table holds only
        // leftovers afterwards.
        displayData(data, definition);

        phArticlesList.Visible = true;
    }

    /// <summary>
    /// Fills the leading, intro and links sections and the pager from the article rows. Each
    /// section takes rows from the front of the table and deletes them, so the order leading,
    /// intro, links decides which article lands where. A section with fewer rows left than its
    /// count simply renders fewer items.
    /// </summary>
    private void displayData(DataTable data, DataRow listDefinition)
    {
        // instantiate resources
        var leadingBuilder = new StringBuilder();
        var introBuilder = new StringBuilder();
        var linksBuilder = new StringBuilder();

        // retrieve configuration definitions
        int leadingCount = listDefinition["leading"].NullToZero();
        // These counts come from the definition; with paging on, leading + intro + links is the
        // page size.
        int introCount = listDefinition["intro"].NullToZero();
        int columns = listDefinition["columns"].NullToZero();
        int linksCount = listDefinition["links"].NullToZero();

        // define specific display commands
        const string row_title_link_pat = "<h2><a href=\"{0}\">{1}</a></h2>";
        const string row_title_nolink_pat = "<h2>{0}</h2>";
        // Placeholders 0, 1 and 2 receive the date, hits and author entries in that order; an
        // empty string drops that entry.
        const string row_info_pat = "<dl class=\"article-info\">\n" +
            " <dt class=\"article-info-term\">Details</dt>\n{0}{1}{2}" +
            "</dl>";

        // references for pre-display operations
        string leadingTemplate = litLeading.Text;
        // The markup of each literal serves as a String.Format template and is read here, before
        // the literals' Text is overwritten at the end. Leading uses {0} title, {1} summary, {2}
        // position, {3} info; intro adds the column text and moves info to {4}; links take {0}
        // url, {1} title, {2} position.
        string introTemplate = litIntro.Text;
        string linksTemplate = litLinks.Text;

        // in case of zero rows pagination
        // is not possible
        if (data.Rows.Count == 0)
            phPagination.Visible = false;

        bool pag = listDefinition["spaging"].NullToTrueValue();
        bool pagShowCount = listDefinition["spaging_results"].NullToFalseValue();
        if (pag)
        {
            // get the data views
            var pvData = new PagedDataSource();

            // paginate the article view
            // rows per page: (leading + intro + links)
            int rowsPerPage = leadingCount + introCount + linksCount;
            // The PagedDataSource only supplies PageCount; the rows shown are chosen further down
            // by deleting earlier pages' rows from the table. Example: 23 rows at 10 per page give
            // 3 pages.
            pvData.PageSize = rowsPerPage;
            pvData.AllowPaging = true;
            pvData.DataSource = data.DefaultView;
            pvData.CurrentPageIndex = 0;

            // set active page initial reference
            int activePage = 1;

            // update page number
            if (!String.IsNullOrEmpty(Request.QueryString["pag_start"]))
            {
                string pn = Request.QueryString["pag_start"].ToString().Trim();
                // A non-integer value keeps page 1; numbers are clamped to 1..PageCount, so
                // pag_start=9 with 3 pages shows page 3.
                if (pn.IsInteger())
                    activePage = pn.ToInt32();
                if (activePage < 1)
                    activePage = 1;
                if (activePage > pvData.PageCount)
                    activePage = pvData.PageCount;
            }

            // build pagination html based on the number of pages
            string pageName = Utils.Misc.GetCurrentPageName();

            //  preserve current querystring parameters
            string[] queryStrings = Request.QueryString.AllKeys;
            string pagVariables = string.Empty;
            foreach (string s in queryStrings)
            {
                // ignore pag_start in case of multiple 
                // pagination occurrences on the same page
                // this way the pagination argument is always
                // the last part of the qs
                if (s == null || s.Trim().ToLower() == "pag_start")
                    continue;
                string value = Request.QueryString[s];
                // Each kept pair is URL-encoded and ends with "&", so appending "pag_start=N"
                // stays valid; "?cat=5&pag_start=2" gives "cat=5&" and links such as
                // "page.aspx?cat=5&pag_start=3".
                pagVariables += HttpUtility.UrlEncode(s) + "=" + HttpUtility.UrlEncode(value) + "&";
            }

            // decide what to show first/last based on
            // whether we are in the first/last page or not
            int pc = pvData.PageCount;
            string pagHtml = string.Empty;
            // On the first page Start and Prev are plain spans without links; otherwise they point
            // to page 1 and to activePage - 1.
            if (activePage == 1)
            {
                pagHtml += "  <li class=\"pagination-start\"><span class=\"pagenav\">Start</span></li>\n";
                pagHtml += "  <li class=\"pagination-prev\"><span class=\"pagenav\">Prev</span></li>\n";
            }
            else
            {
                string pagUrl = pageName + "?" + pagVariables + "pag_start=1";
                pagHtml += "  <li class=\"pagination-start\"><a href=\"" + pagUrl + "\" class=\"pagenav\">Start</a></li>\n";
                pagUrl = pageName + "?" + pagVariables + "pag_start=" + (activePage - 1).ToString();
                pagHtml += "  <li class=\"pagination-prev\"><a href=\"" + pagUrl + "\" class=\"pagenav\">Prev</a></li>\n";
            }

            // show all page numbers
            for (int i = 1; i <= pc; i++)
            {
                // define page url
                string pagUrl = pageName + "?" + pagVariables + "pag_start=" + i;
                // Every page number gets a link except the active one, which is rendered as a
                // selected span.
                string pagButton = "  <li><a href=\"" + pagUrl + "\" class=\"pagenav\">" + i + "</a></li>\n";
                if (activePage == i)
                    pagButton = "  <li><span class=\"pagenav selected\">" + i + "</span></li>\n";

                // add current link to the buttons
                pagHtml += pagButton;
            }

            // next/last
            if (activePage == pvData.PageCount)
            {
                // On the last page Next and Last are unlinked spans; otherwise they point to
                // activePage + 1 and to the final page.
                pagHtml += "  <li class=\"pagination-start\"><span class=\"pagenav\">Next</span></li>\n";
                pagHtml += "  <li class=\"pagination-prev\"><span class=\"pagenav\">Last</span></li>\n";
            }
            else
            {
                string pagUrl = pageName + "?" + pagVariables + "pag_start=" + (activePage + 1).ToString();
                pagHtml += "  <li class=\"pagination-start\"><a href=\"" + pagUrl + "\" class=\"pagenav\">Next</a></li>\n";
                pagUrl = pageName + "?" + pagVariables + "pag_start=" + pvData.PageCount;
                pagHtml += "  <li class=\"pagination-prev\"><a href=\"" + pagUrl + "\" class=\"pagenav\">Last</a></li>\n";
            }

            // update results counter
            string showCounter = "<p class=\"counter\">Page " + activePage +
                " of " + pc + "</p>";
            // The "Page X of Y" counter is kept only when pagShowCount is true. The pagination
            // literal is then filled as a template, with {0} for the counter and {1} for the list
            // items. Earlier pages' rows are deleted from the front: page 3 at 10 rows per page
            // removes 20 rows, leaving row 21 as the first leading article.
            if (!pagShowCount)
                showCounter = "";

            // update template
            litPagination.Text = String.Format(
                    litPagination.Text,
                    showCounter,
                    pagHtml);

            // remove rows displayed with
            // pagination logic from the datatable
            int removeAmount = (activePage - 1) * rowsPerPage;
            // update the datatable rows
            if (data.Rows.Count >= removeAmount)
                for (int i = 0; i != removeAmount; i++)
                    data.Rows.RemoveAt(0);
        }
        else
            phPagination.Visible = false;

        // ------------ Leading grids
        if (leadingCount > 0)
        {
            // Each pass renders the current first row and then deletes it, so index 0 always holds
            // the next unused article; l is the 1-based position passed to the template.
            for (int l = 1; l <= leadingCount; l++)
            {
                if (data.Rows.Count > 0)
                {
                    // display data from column
                    string text = data.Rows[0]["text"].ToString().Trim();
                    string title = data.Rows[0]["title"].ToString().Trim();
                    string summary = data.Rows[0]["summary"].ToString().Trim();
                    string heading = data.Rows[0]["heading"].ToString().Trim();
                    // An empty heading falls back to "Article Detail" for the title parameter of
                    // the detail link; the ID parameter carries the row id.
                    if (heading.Length == 0)
                        heading = "Article Detail";
                    string articleUrl = "Detail.aspx?ID=" + data.Rows[0]["id"].ToString() + "&title=" + heading.UrlEncode();

                    // now we decide what to show
                    bool showTitle = listDefinition["stitle"].NullToTrueValue();
                    // The display flags are re-read for every row but come from the same
                    // definition row, so all items share one configuration.
                    bool makeLink = listDefinition["sclickable"].NullToTrueValue();
                    bool ssauthor = listDefinition["sauthor"].NullToFalseValue();
                    bool ssdate = listDefinition["sdate"].NullToFalseValue();
                    bool sshits = listDefinition["shits"].NullToFalseValue();
                    string sshitsText = listDefinition["hits_text"].ToString().Trim();
                    bool ssreadmore = listDefinition["sreadmore"].NullToFalseValue();
                    string ssreadmoreText = listDefinition["readmore_text"].ToString().Trim();

                    // --
                    string rtitle = string.Empty;
                    // With the title off, rtitle stays empty; with it on, sclickable chooses
                    // between a linked heading and a plain one.
                    if (showTitle)
                        // render title
                        if (makeLink)
                            rtitle = String.Format(row_title_link_pat,
                                articleUrl,
                                title);
                        else
                            rtitle = String.Format(row_title_nolink_pat,
                                title);

                    // --

                    string r_articleInfo = string.Empty;
                    // The info block is built only if at least one of date, author or hits is
                    // shown.
                    if (ssauthor || ssdate || sshits)
                    {
                        // show info header if anything is visible
                        string infoHits = string.Empty;
                        string infoWriter = string.Empty;
                        string infoDate = string.Empty;

                        if (ssdate)
                        {
                            // Leading items use the "F" full date-and-time pattern of the current
                            // culture; intro items below use "D", the long date without the time.
                            infoDate = "<dd class=\"published\">Published on " +
                                        Convert.ToDateTime(data.Rows[0]["date"]).ToString("F") +
                                        "</dd>\n";
                        }
                        if (ssauthor)
                        {
                            string auth =  data.Rows[0]["author"].ToString().Trim();
                            string auth2 = data.Rows[0]["author_alias"].ToString().Trim();
                            // A non-empty author_alias replaces the author name, and the chosen
                            // name is HTML-encoded before output.
                            if (auth2.Length > 0)
                                auth = auth2;
                            infoWriter = "<dd class=\"createdby\">Written by " + Server.HtmlEncode(auth) + "</dd>\n";
                        }
                        if (sshits)
                        {
                            string htext = "Number of hits: " +
                            data.Rows[0]["read_count"].ToString().Trim();
                            // A custom hits_text has every "##" replaced by the read count, so "##
                            // views" becomes "42 views"; without it the default wording is used.
                            if (sshitsText.Length > 0)
                                htext = sshitsText.Replace("##", 
                                    data.Rows[0]["read_count"].ToString().Trim());

                            infoHits = "<dd class=\"totalhits\">" + htext + "</dd>\n";
                        }

                        r_articleInfo = String.Format(row_info_pat,
                            infoDate,
                            infoHits,
                            infoWriter);
                    }

                    // Leading grid don't support articles with
                    // images, so we discard this portion

                    // --
                    string rreadMore = string.Empty;
                    // The read-more link goes to the same detail URL; any "##" in a custom text is
                    // replaced by the article title.
                    if (ssreadmore)
                    {
                        string readmore = "Read more";
                        if (ssreadmoreText.Length > 0)
                            readmore = ssreadmoreText;
                        readmore = readmore.Replace("##", title);

                        rreadMore = "\n<br/><p class=\"readmore\"><a href=\"" + articleUrl + "\">" + 
                            readmore + "</a></p>";
                    }

                    // show default article displaying text if needed
                    if (summary.Length == 0)
                        summary = text;

                    // add readmore to the summary
                    summary += rreadMore;

                    // Template arguments are the title, the summary with read-more appended, the
                    // position l and the info block.
                    string leadingPtn = String.Format(leadingTemplate,
                            rtitle,
                            summary,
                            l,
                            r_articleInfo);
                    leadingBuilder.AppendLine(leadingPtn);

                    // remove row from data table
                    data.Rows.RemoveAt(0);
                }
            }
        }

        // ------------ Intro grids
        if (introCount > 0)
        {
            // span tag to separate the intro rows
            string separatorRow = "<span class=\"al-row-separator\"></span>";

            // Intro items consume the rows that follow the leading ones, up to introCount of them.
            for (int l = 1; l <= introCount; l++)
            {
                if (data.Rows.Count > 0)
                {
                    // display data from column
                    string text = data.Rows[0]["text"].ToString().Trim();
                    string title = data.Rows[0]["title"].ToString().Trim();
                    string summary = data.Rows[0]["summary"].ToString().Trim();
                    if (summary.Length == 0)
                        summary = text;
                    string heading = data.Rows[0]["heading"].ToString().Trim();
                    if (heading.Length == 0)
                        heading = "Article Detail";
                    string articleUrl = "Detail.aspx?ID=" + data.Rows[0]["id"].ToString() + "&title=" + heading.UrlEncode();

                    // now we decide what to show
                    bool showTitle = listDefinition["stitle"].NullToTrueValue();
                    bool makeLink = listDefinition["sclickable"].NullToTrueValue();
                    bool ssauthor = listDefinition["sauthor"].NullToFalseValue();
                    bool ssdate = listDefinition["sdate"].NullToFalseValue();
                    bool sshits = listDefinition["shits"].NullToFalseValue();
                    string sshitsText = listDefinition["hits_text"].ToString().Trim();
                    bool ssreadmore = listDefinition["sreadmore"].NullToFalseValue();
                    string ssreadmoreText = listDefinition["readmore_text"].ToString().Trim();

                    // --
                    string rtitle = string.Empty;
                    if (showTitle)
                        // render title
                        if (makeLink)
                            rtitle = String.Format(row_title_link_pat,
                                articleUrl,
                                title);
                        else
                            rtitle = String.Format(row_title_nolink_pat,
                                title);

                    // --
                    string r_articleInfo = string.Empty;
                    if (ssauthor || ssdate || sshits)
                    {
                        // show info header if anything is visible
                        string infoHits = string.Empty;
                        string infoWriter = string.Empty;
                        string infoDate = string.Empty;

                        if (ssdate)
                        {
                            infoDate = "<dd class=\"published\">Published on " +
                                        Convert.ToDateTime(data.Rows[0]["date"]).ToString("D") +
                                        "</dd>\n";
                        }
                        if (ssauthor)
                        {
                            string auth = data.Rows[0]["author"].ToString().Trim();
                            string auth2 = data.Rows[0]["author_alias"].ToString().Trim();
                            if (auth2.Length > 0)
                                auth = auth2;
                            infoWriter = "<dd class=\"createdby\">Written by " + Server.HtmlEncode(auth) + "</dd>\n";
                        }
                        if (sshits)
                        {
                            string htext = "Number of hits: " +
                            data.Rows[0]["read_count"].ToString().Trim();
                            if (sshitsText.Length > 0)
                                htext = sshitsText.Replace("##",
                                    data.Rows[0]["read_count"].ToString().Trim());

                            infoHits = "<dd class=\"totalhits\">" + htext + "</dd>\n";
                        }

                        r_articleInfo = String.Format(row_info_pat,
                            infoDate,
                            infoHits,
                            infoWriter);
                    }

                    // --
                    string rreadMore = string.Empty;
                    if (ssreadmore)
                    {
                        string readmore = "Read more";
                        if (ssreadmoreText.Length > 0)
                            readmore = ssreadmoreText;
                        readmore = readmore.Replace("##", title);

                        rreadMore = "\n<br/><p class=\"readmore\"><a href=\"" + articleUrl + "\">" + readmore + "</a></p>";
                    }

                    // add readmore to the summary
                    summary += rreadMore;

                    // define column number
                    string columnText = "";
                    string columnCss = string.Empty;
                    // Any columns value other than 2, 3 or 4, including 0, falls into the default
                    // and gets the " column1" class.
                    switch (columns)
                    {
                        case 1:
                        default:
                            columnCss = " column1";
                            break;
                        case 2:
                            columnCss = " column2";
                            break;
                        case 3:
                            columnCss = " column3";
                            break;
                        case 4:
                            columnCss = " column4";
                            break;
                    }

                    // Placeholder {2} receives the position and the column class together, e.g. "3
                    // column2"; {3} gets the empty columnText and {4} the info block.
                    string introPatt = String.Format(introTemplate,
                        rtitle,
                        summary,
                        l.ToString() + columnCss,
                        columnText,
                        r_articleInfo);
                    introBuilder.AppendLine(introPatt);

                    // add separator for a new row? A single column, as for 0, ends a row with
                    // every item.
                    if (columns == 0 || l % columns == 0)
                    {
                        // Example with 2 columns and 4 intros: separators follow items 2 and 4;
                        // with 3 columns only item 3 gets one. Checking columns == 0 first also
                        // keeps the modulo from dividing by zero.
                        introBuilder.AppendLine(separatorRow);
                    }

                    // remove row from data table
                    data.Rows.RemoveAt(0);
                }
            }
        }

        // ------------ Links grids
        if (linksCount > 0)
        {
            // Links take the rows left over after leading and intro, and render only the detail
            // URL and the title into the links template.
            for (int l = 1; l <= linksCount; l++)
            {
                if (data.Rows.Count > 0)
                {
                    // display data from column
                    string title = data.Rows[0]["title"].ToString().Trim();
                    string heading = data.Rows[0]["heading"].ToString().Trim();
                    if (heading.Length == 0)
                        heading = "Article Detail";
                    string articleUrl = "Detail.aspx?ID=" + data.Rows[0]["id"].ToString() + "&title=" + heading.UrlEncode();

                    string linksPatt = String.Format(linksTemplate,
                        articleUrl,
                        title,
                        l);
                    linksBuilder.AppendLine(linksPatt);

                    // remove row from data table
                    data.Rows.RemoveAt(0);
                }
            }
        }

        // assign body texts
        string leading = leadingBuilder.ToString();
        string intro = introBuilder.ToString();
        string links = linksBuilder.ToString();

        // hide placeholders
        phLeading.Visible = false;
        // All three sections start hidden, and each is shown below only if it rendered at least
        // one item, so an empty section leaves no empty markup.
        phIntro.Visible = false;
        phLinks.Visible = false;

        // assign, display and show useful placeholders
        if (leading.Length > 0)
        {
            // Assigning the rendered items replaces the template markup that was read at the top
            // of this method.
            litLeading.Text = leading;
            phLeading.Visible = true;
        }
        if (intro.Length > 0)
        {
            litIntro.Text = intro;
            phIntro.Visible = true;
        }
        if (links.Length > 0)
        {
            litLinks.Text = links;
            phLinks.Visible = true;
        }
    }

    /// <summary>
    /// Empty, because rendering is driven by the Name and DataID setters rather than by page load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
