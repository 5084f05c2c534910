/*
 * Renders a configured contacts list as HTML into literals on the control. Assigning ListName runs
 * the whole pipeline: the list definition is loaded by name, its category is resolved, up to three
 * stored sort codes become a sort expression, and that category's contacts are fetched.
 * displayData then builds pagination links from the clpag_start query parameter when paging is on,
 * drops the rows before the current page, and renders each contact through createContact.
 * createContact uses createContactInfoRow and linkAddress to build the info table for each
 * contact. The phCL placeholder stays hidden unless at least one contact exists.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using ZAdmin;
using Utils;
using MethodExtensions;
using System.Data;
using System.Web.UI.HtmlControls;

public partial class widgets_ContactsList : System.Web.UI.UserControl
{
    /// <summary>
    /// Write-only property whose setter does all the loading and rendering, so assigning it is what
    /// fills the control; assigning it again repeats the lookup and overwrites the literals.
    /// </summary>
    public string ListName
    {
        set
        {
            getData(value);
        }
    }

    /// <summary>
    /// Maps the stored sort code 0-13 to a column and direction, even codes ascending and odd
    /// descending; any other code falls back to "sort1 ASC".
    /// </summary>
    private string getSort(int sort)
    {
        string order1 = "sort1 ASC";

        switch (sort)
        {
            case 0:
                {
                    order1 = "sort1 ASC";
                    break;
                }
            case 1:
                {
                    order1 = "sort1 DESC";
                    break;
                }
            case 2:
                {
                    order1 = "sort2 ASC";
                    break;
                }
            case 3:
                {
                    order1 = "sort2 DESC";
                    break;
                }
            case 4:
                {
                    order1 = "sort3 ASC";
                    break;
                }
            case 5:
                {
                    order1 = "sort3 DESC";
                    break;
                }
            case 6:
                {
                    order1 = "date ASC";
                    break;
                }
            case 7:
                {
                    order1 = "date DESC";
                    break;
                }
            case 8:
                {
                    order1 = "alias ASC";
                    break;
                }
            case 9:
                {
                    order1 = "alias DESC";
                    break;
                }
            case 10:
                {
                    order1 = "position ASC";
                    break;
                }
            case 11:
                {
                    order1 = "position DESC";
                    break;
                }
            case 12:
                {
                    order1 = "ID ASC";
                    break;
                }
            case 13:
                {
                    order1 = "ID DESC";
                    break;
                }
        }

        return order1;
    }

    /// <summary>
    /// True when both orders name the same column, whatever their direction, e.g. "date ASC" and
    /// "date DESC".
    /// </summary>
    private bool containsOrderColumn(string order1, string order2)
    {
        //Remove column if it's in others
        if (order2 == order1)
        {
            return true;
        }
        // For example, an order2 of "date ASC" becomes "date DESC" after the swap and matches an
        // order1 of "date DESC". None of the column names used by getSort contain "ASC" or "DESC",
        // so the swap only ever touches the direction word.
        if (order2.Replace("ASC", "DESC") == order1)
        {
            return true;
        }
        if (order2.Replace("DESC", "ASC") == order1)
        {
            return true;
        }

        return false;
    }

    private void getData(string listName)
    {
        // A null row means no list has this name; the control then stays hidden and nothing is
        // rendered.
        DataRow listRow = Contacts_Lists.GetListByName(listName);

        // Hidden first so every early return leaves the list hidden; shown again only after rows
        // are rendered.
        phCL.Visible = false;

        if (listRow == null)
        {
            return;
        }

        // The list's category decides which contacts are fetched and which field labels are used.
        int category = listRow["category"].NullToZero();

        // Category 0 is stored for the all category and is looked up as -1.
        if (category == 0)
        {
            // The all category
            category = -1;
        }

        // categoryRow may be null; createContact then falls back to its built-in labels with
        // e-mail and website formatting on.
        DataRow categoryRow = Contacts.GetCategoryByID(category);

        //sorting
        int sort1 = listRow["sort"].NullToZero();
        int sort2 = listRow["sort2"].NullToZero();
        int sort3 = listRow["sort3"].NullToZero();

        // Example: sort codes 7, 6 and 12 give "date DESC", "date ASC" and "ID ASC". Order 3
        // survives because ID matches neither date order, order 2 is dropped for repeating the
        // date column, and the sort becomes "date DESC, ID ASC".
        string order1 = getSort(sort1);
        string order2 = getSort(sort2);
        string order3 = getSort(sort3);

        // Order 3 is dropped if it repeats the column of order 1 or order 2 in either direction,
        // so each column appears at most once in the sort.
        if (containsOrderColumn(order1, order3))
        {
            order3 = "";
        }
        else if (containsOrderColumn(order2, order3))
        {
            order3 = "";
        }
        // Checked after order 3, so order 3 has already been compared against the original order
        // 2.
        if (containsOrderColumn(order1, order2))
        {
            order2 = "";
        }

        string sort = order1;
        // Order 1 is never emptied, so the sort always starts with it; the others are appended
        // with ", " only when they survived the duplicate checks.
        if (order2.Length > 0)
        {
            sort = sort + ", " + order2;
        }
        if (order3.Length > 0)
        {
            sort = sort + ", " + order3;
        }
        
        // The category is an int, so the filter string only ever holds a number.
        DataTable contacts = Contacts.GetContactsExt("category = " + category.ToString(), sort);
        
        // No contacts means nothing to show, so the placeholder keeps the hidden state set above.
        if (contacts.Rows.Count == 0)
        {
            return;
        }

        // Visibility is restored only after displayData has filled both literals.
        displayData(contacts, categoryRow, listRow);

        phCL.Visible = true;
    }

    private void displayData(DataTable contacts, DataRow categoryDefinition, DataRow listDefinition)
    {
        StringBuilder sb = new StringBuilder();

        
        // columns feeds the CSS class "column{n}" in each contact and the clearing-div rhythm
        // below; pageSize sets both the PagedDataSource page size and the rendering cap.
        int columns = listDefinition["columns"].NullToOne();
        int pageSize = listDefinition["cpp"].NullToOne();
        bool paging = listDefinition["paging"].NullToFalseValue();

        // The pagination block is shown exactly when paging is enabled for the list.
        phPagination.Visible = paging;

        if (paging)
        {
            // The PagedDataSource only supplies PageCount here; rows are rendered from
            // contacts.Rows directly. For example, 23 contacts with a page size of 10 give a
            // PageCount of 3.
            PagedDataSource pg = new PagedDataSource();

            pg.PageSize = pageSize;
            pg.AllowPaging = true;

            pg.DataSource = contacts.DefaultView;
            pg.CurrentPageIndex = 0;

            int start = 1;

            // clpag_start is a 1-based page number. Without it, the first page is shown.
            if (!string.IsNullOrEmpty(Request.QueryString["clpag_start"]))
            {
                string result = Request.QueryString["clpag_start"].ToString().Trim();

                // a little validation
                if (result.IsInteger())
                {
                    start = result.ToInt32();
                }
                // Clamped to 1..PageCount; a non-integer value leaves start at 1.
                if (start < 1)
                {
                    start = 1;
                }
                // getData returns early on an empty table, so PageCount is at least 1 here and the
                // clamp cannot drive start below 1.
                if (start > pg.PageCount)
                {
                    start = pg.PageCount;
                }
            }



            // The current script name is the base of every pagination link, so the links stay on
            // the same page.
            string currentPageScriptName = Misc.GetCurrentPageName();

            // Keep all the querystring parameters preserved except "clpag_start"

            string[] keys = Request.QueryString.AllKeys;
            // Example: for "?cat=2&clpag_start=3" this becomes "cat=2&", and page links read
            // "Name.aspx?cat=2&clpag_start=N". Keys that are null, i.e. values with no name, are
            // skipped.
            string totalQSParameters = string.Empty;

            // Rebuilds the query string without clpag_start, each pair encoded and followed by
            // "&", so page links can append clpag_start directly.
            foreach (string key in keys)
            {
                if (key != null && key.Trim().ToLower() != "clpag_start")
                {
                    string value = Request.QueryString[key];

                    totalQSParameters = totalQSParameters + HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value) + "&";
                }
            }

            int totalPages = pg.PageCount;

            string newText = string.Empty;

            // ******** here the "Start" and "Prev" links ***********
            if (start == 1)
            {
                // On the first page, Start and Prev are plain spans rather than links.
                newText = newText + "  <li class=\"pagination-start\"><span class=\"pagenav\">Start</span></li>" + "\n";
                newText = newText + "  <li class=\"pagination-prev\"><span class=\"pagenav\">Prev</span></li>" + "\n";
            }
            else
            {
                string newHref = currentPageScriptName + "?" + totalQSParameters + "clpag_start=1";

                newText = newText + "  <li class=\"pagination-start\"><a href=\"" + newHref + "\" class=\"pagenav\">Start</a></li>" + "\n";
                newHref = currentPageScriptName + "?" + totalQSParameters + "clpag_start=" + (start - 1).ToString();
                newText = newText + "  <li class=\"pagination-prev\"><a href=\"" + newHref + "\" class=\"pagenav\">Prev</a></li>" + "\n";
            }

            // ********* pages numbers links ***************
            for (int index = 1; index <= totalPages; index++)
            {
                // Every page number from 1 to totalPages gets an entry; only the current page is
                // replaced by a selected span without a link.
                string newHref = currentPageScriptName + "?" + totalQSParameters + "clpag_start=" + index.ToString();
                string item = "  <li><a href=\"" + newHref + "\" class=\"pagenav\">" + index.ToString() + "</a></li>" + "\n";

                if (start == (index))
                {
                    item = "  <li><span class=\"pagenav selected\">" + index.ToString() + "</span></li>" + "\n";
                }

                newText = newText + item;
            }

            // ******** here the "Next" and "Last" links ***********
            if (start == pg.PageCount)
            {
                // On the last page, Next and Last are spans. With a single page, start is both 1
                // and PageCount, so all four navigation items are spans.
                newText = newText + "  <li class=\"pagination-start\"><span class=\"pagenav\">Next</span></li>" + "\n";
                newText = newText + "  <li class=\"pagination-prev\"><span class=\"pagenav\">Last</span></li>" + "\n";
            }
            else
            {
                // Next points to start + 1 and Last to PageCount. Both exist because start is
                // below PageCount in this branch.
                string newHref = currentPageScriptName + "?" + totalQSParameters + "clpag_start=" + (start + 1).ToString();

                newText = newText + "  <li class=\"pagination-start\"><a href=\"" + newHref + "\" class=\"pagenav\">Next</a></li>" + "\n";

                newHref = currentPageScriptName + "?" + totalQSParameters + "clpag_start=" + pg.PageCount.ToString();
                newText = newText + "  <li class=\"pagination-prev\"><a href=\"" + newHref + "\" class=\"pagenav\">Last</a></li>" + "\n";
            }

            // display "Page x of y" or not

            bool displayPagingText = listDefinition["pagingresults"].NullToTrueValue();

            string pageNumberDisplayedAsText = "<p class=\"counter\">Page " +
                start.ToString() + " of " + totalPages.ToString() + "</p>";

            // The literal's existing Text is the format string: {0} receives this counter and {1}
            // the list items. Its markup must therefore contain those placeholders, and any
            // literal braces in it must be doubled for string.Format.
            if (!displayPagingText)
            {
                pageNumberDisplayedAsText = "";
            }

            // ***********  litPagination.Text  *********
            litPagination.Text = string.Format(litPagination.Text, pageNumberDisplayedAsText, newText);

            
            // move the DataTable pointer to screen start    
            int startIndex = (start - 1) * pageSize;

            // Example: page 3 with a page size of 10 gives startIndex 20. Because start is clamped
            // to PageCount, startIndex is always below the row count.
            if (contacts.Rows.Count >= startIndex)
            {
                for (int i = 0; i != startIndex; i++)
                {
                    // Removing the first row each time shifts the rest up, so after startIndex
                    // removals the current page's rows sit at the front of the table. This changes
                    // the DataTable that was passed in.
                    contacts.Rows.RemoveAt(0);
                }
            }

        }

        // counter is 1-based per rendered contact, so counter % columns is 0 right after the last
        // contact in each visual row.
        int counter = 0;

        foreach (DataRow row in contacts.Rows)
        {
            counter++;
            // Each contact's HTML is built independently from its row and the shared category and
            // list definitions.
            string c = createContact(row, categoryDefinition, listDefinition);
            sb.AppendLine(c);
            // AppendLine after the "\n\n" adds extra line breaks between contacts in the HTML
            // source only.
            sb.AppendLine("\n\n");

            // Adds a clearing div after every full row of columns, e.g. after contacts 3, 6, 9
            // with 3 columns.
            if (counter % columns == 0 && columns > 1)
            {
                sb.AppendLine("<div style=\"clear:both; height:1px; overflow:hidden\"></div>" + "\n\n");
            }

            // Stops after one page of contacts, since the rows after the page are still in the
            // table.
            if (paging && counter >= pageSize)
            {
                break;
            }
        }
        // Without paging, every row in the table is rendered here.
        litContactsList.Text = sb.ToString();
    }

    /// <summary>
    /// Returns the configured label when it has text, otherwise the default label given first.
    /// </summary>
    private string nothingIfNull(string whatToChange, string valueToCheck)
    {
        if (valueToCheck.Trim().Length > 0)
        {
            return valueToCheck;
        }

        return whatToChange;
    }

    /// <summary>
    /// Absolute http and https addresses and values with no colon are kept, attribute-encoded; any
    /// other scheme is replaced with "#".
    /// </summary>
    private string linkAddress(string url)
    {
        Uri uri;
        // TryCreate with UriKind.Absolute accepts only full addresses, and the scheme check
        // narrows them to http and https.
        bool webAddress = Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                          (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        if (!webAddress && url.IndexOf(':') >= 0)
        {
            return "#";
        }

        return HttpUtility.HtmlAttributeEncode(url);
    }

    private string createContact(DataRow row, DataRow categoryDefinition, DataRow listDefinition)
    {
        // Default labels, replaced one by one with the category's own label whenever that column
        // has text.
        string email = "E-mail";
        string address = "Address";
        string city = "City";
        string state = "State";
        string postal = "Postal";
        string country = "Country";
        string telephone = "Phone";
        string faxField = "Fax";
        string website = "Website";

        bool formatEmail = true;
        bool formatWebsite = true;

        if (categoryDefinition != null)
        {
            email = nothingIfNull(email, categoryDefinition["email"].ToString().Trim());
            address = nothingIfNull(address, categoryDefinition["address"].ToString().Trim());
            city = nothingIfNull(city, categoryDefinition["city"].ToString().Trim());
            state = nothingIfNull(state, categoryDefinition["state"].ToString().Trim());
            postal = nothingIfNull(postal, categoryDefinition["postal"].ToString().Trim());
            country = nothingIfNull(country, categoryDefinition["country"].ToString().Trim());
            telephone = nothingIfNull(telephone, categoryDefinition["telephone"].ToString().Trim());
            faxField = nothingIfNull(faxField, categoryDefinition["fax"].ToString().Trim());
            website = nothingIfNull(website, categoryDefinition["website"].ToString().Trim());
            // These two flags decide whether e-mail and website values become links or stay plain
            // text.
            formatEmail = categoryDefinition["formatemail"].NullToTrueValue();
            formatWebsite = categoryDefinition["formatwebsite"].NullToTrueValue();
        }

        // detail adds a separate detail link below the contact; nameclick turns the alias itself
        // into a link.
        bool detail = listDefinition["detail"].NullToFalseValue();
        string detailText = listDefinition["detailtext"].ToString().Trim();
        string visiblesforlist = listDefinition["visibles"].ToString().Trim();

        bool nameclick = listDefinition["nameclick"].NullToTrueValue();

        // Read again here so the CSS class matches the column count used for clearing divs in
        // displayData.
        int columns = listDefinition["columns"].NullToOne();

        // Visible fields are stored as one string of names each ending in ";", so matching
        // includes the semicolon.
        bool hasAlias = visiblesforlist.Contains("Alias;");
        bool hasImage = visiblesforlist.Contains("Image;");
        bool hasPosition = visiblesforlist.Contains("Position;");
        bool hasEmail = visiblesforlist.Contains("E-mail;");
        bool hasAddress = visiblesforlist.Contains("Address;");
        bool hasCity = visiblesforlist.Contains("City;");
        bool hasState = visiblesforlist.Contains("State;");
        bool hasPostal = visiblesforlist.Contains("Postal;");
        bool hasCountry = visiblesforlist.Contains("Country;");
        bool hasTelephone = visiblesforlist.Contains("Telephone;");
        bool hasFax = visiblesforlist.Contains("Fax;");
        bool hasWebsite = visiblesforlist.Contains("Website;");
        bool hasSkype = visiblesforlist.Contains("Skype;");
        bool hasTwitter = visiblesforlist.Contains("Twitter;");
        bool hasFacebook = visiblesforlist.Contains("Facebook;");
        bool hasLinkedin = visiblesforlist.Contains("Linkedin;");
        bool hasMore = visiblesforlist.Contains("More (user text);");

        // {0} is the column count, {1} image, {2} alias, {3} position, {4} info table, {5} detail
        // link, {6} and {7} open and close the contact-info div.
        string template = @"<div class=""contact-summary column{0}"">
{1}
{6}{2}
{3}
{4}
{7}{5}
<div class=""clearer""></div>
</div>";

        string image = "";

        if (hasImage)
        {
            // The stored image value is a file name under assets/contacts, attribute-encoded into
            // the src. An empty value produces no image block.
            if (row["image"].ToString().Trim().Length > 0)
            {
                image = "<div class=\"contact-image\"><img src=\"assets/contacts/{0}\" alt=\"\" /></div>";

                image = string.Format(image, HttpUtility.HtmlAttributeEncode(row["image"].ToString().Trim()));
            }
        }

        string alias = string.Empty;

        if (hasAlias)
        {
            if (nameclick)
            {
                // The alias link and the detail link both point to ContactDetail.aspx with the
                // contact's id as cid.
                alias = "<div class=\"alias\"><a href=\"ContactDetail.aspx?cid=" + HttpUtility.HtmlAttributeEncode(row["id"].ToString().Trim()) + "\">" + row["alias"].ToString().Trim().HtmlEncode() + "</a></div>";
            }
            else
            {
                alias = "<div class=\"alias\">" + row["alias"].ToString().Trim().HtmlEncode() + "</div>";
            }
        }

        string position = string.Empty;

        if (hasPosition)
        {
            position = "<div class=\"position\">" + row["position"].ToString().Trim().HtmlEncode() + "</div>";
        }

        string emailField = row["email"].ToString().Trim();
        // semail is the contact's own flag; the address is shown only when it is set.
        bool semail = row["semail"].NullToFalseValue();

        string addressField = row["address"].ToString().Trim();
        string cityField = row["city"].ToString().Trim();
        string stateField = row["state"].ToString().Trim();
        string postalField = row["postal"].ToString().Trim();
        string countryField = row["country"].ToString().Trim();
        string telephoneField = row["telephone"].ToString().Trim();
        string faxFld = row["fax"].ToString().Trim();
        string skype = row["skype"].ToString().Trim();
        string twitter = row["twitter"].ToString().Trim();
        string facebook = row["facebook"].ToString().Trim();
        string linkedin = row["linkedin"].ToString().Trim();
        string websiteFld = row["website"].ToString().Trim();

        // Rows are added in a fixed order: e-mail, address, city, state, postal, country, phone,
        // fax, Skype, Twitter, Facebook, Linkedin, website. That order is the display order.
        HtmlTable ht = new HtmlTable();

        // The e-mail shows only when the contact has one, the contact allows it (semail) and the
        // list makes it visible.
        if (row["email"].ToString().Trim().Length > 0)
        {
            if (semail)
            {
                if (hasEmail)
                {
                    if (formatEmail)
                    {
                        // The address is attribute-encoded inside the mailto href and HTML-encoded
                        // as the link text.
                        ht.Rows.Add(createContactInfoRow(email, @"<a href=""mailto:" + HttpUtility.HtmlAttributeEncode(emailField) + @""">" + emailField.HtmlEncode() + "</a>", "contact-email"));
                    }
                    else
                    {
                        ht.Rows.Add(createContactInfoRow(email, emailField.HtmlEncode(), "contact-email"));
                    }
                }
            }
        }

        // Multi-line addresses get a top-aligned label so it lines up with the first line.
        string[] lines = addressField.Split(new char[] { '\n' });
        // Example: "1 Main St\nSuite 4" splits into two lines, so the label is top-aligned.
        bool moreThanOneAddressLine = lines.Length > 1;

        if (addressField.Length > 0)
        {
            if (hasAddress)
            {
                // Encoding happens before "\n" becomes "<br/>", so the inserted line breaks are
                // not themselves escaped.
                ht.Rows.Add(createContactInfoRow(address, addressField.HtmlEncode().Replace("\n", "<br/>"), "contact-address", moreThanOneAddressLine));
            }
        }
        if (cityField.Length > 0)
        {
            if (hasCity)
            {
                ht.Rows.Add(createContactInfoRow(city, cityField.HtmlEncode(), "contact-city"));
            }
        }
        if (stateField.Length > 0)
        {
            if (hasState)
            {
                ht.Rows.Add(createContactInfoRow(state, stateField.HtmlEncode(), "contact-state"));
            }
        }
        if (postalField.Length > 0)
        {
            if (hasPostal)
            {
                ht.Rows.Add(createContactInfoRow(postal, postalField.HtmlEncode(), "contact-postal"));
            }
        }
        if (countryField.Length > 0)
        {
            if (hasCountry)
            {
                ht.Rows.Add(createContactInfoRow(country, countryField.HtmlEncode(), "contact-country"));
            }
        }
        if (telephoneField.Length > 0)
        {
            if (hasTelephone)
            {
                ht.Rows.Add(createContactInfoRow(telephone, telephoneField.HtmlEncode(), "contact-phone"));
            }
        }
        if (faxFld.Length > 0)
        {
            if (hasFax)
            {
                ht.Rows.Add(createContactInfoRow(faxField, faxFld.HtmlEncode(), "contact-fax"));
            }
        }
        if (skype.Length > 0)
        {
            if (hasSkype)
            {
                // Skype, Twitter, Facebook and Linkedin use fixed labels rather than category
                // labels. Skype links use the skype: scheme with "?chat".
                ht.Rows.Add(createContactInfoRow("Skype", @"<a href=""skype:" + HttpUtility.HtmlAttributeEncode(skype) + "?chat\" target=\"_blank\">" + skype.HtmlEncode() + "</a>", "contact-skype"));
            }
        }
        if (twitter.Length > 0)
        {
            if (hasTwitter)
            {
                // The Twitter handle is placed into a twitter.com link, and "@" is prefixed to the
                // visible text.
                ht.Rows.Add(createContactInfoRow("Twitter", @"<a href=""http://twitter.com/#!/" + HttpUtility.HtmlAttributeEncode(twitter) + @""" target=""_blank"">@" + twitter.HtmlEncode() + "</a>", "contact-twitter"));
            }
        }
        if (facebook.Length > 0)
        {
            if (hasFacebook)
            {
                // Facebook, Linkedin and linked website values go through linkAddress, so any
                // scheme other than http or https becomes "#".
                ht.Rows.Add(createContactInfoRow("Facebook", "<a href=\"" + linkAddress(facebook) + "\" target=\"_blank\">" + facebook.HtmlEncode() + "</a>", "contact-facebook"));
            }
        }
        if (linkedin.Length > 0)
        {
            if (hasLinkedin)
            {
                ht.Rows.Add(createContactInfoRow("Linkedin", "<a href=\"" + linkAddress(linkedin) + "\" target=\"_blank\">" + linkedin.HtmlEncode() + "</a>", "contact-linkedin"));
            }
        }
        if (websiteFld.Length > 0)
        {
            if (hasWebsite)
            {
                if (formatWebsite)
                {
                    ht.Rows.Add(createContactInfoRow(website, "<a href=\"" + linkAddress(websiteFld) + "\" target=\"_blank\">" + websiteFld.HtmlEncode() + "</a>", "contact-website"));
                }
                else
                {
                    // With website formatting off, the address is shown as encoded text and no
                    // link is made.
                    ht.Rows.Add(createContactInfoRow(website, websiteFld.HtmlEncode(), "contact-website"));
                }
            }
        }

        // The table is rendered before the row check; the check below discards the output when no
        // row was added.
        string theHtmlTable = ControlRenderer.RenderControl(ht);

        // An HtmlTable with no rows still renders tags, so it is dropped entirely.
        if (ht.Rows.Count == 0)
        {
            theHtmlTable = "";
        }

        // More (detail link)

        string detailLink = string.Empty;

        if (detail)
        {
            // The detail link appears for every contact when the list enables it, whether or not
            // any info rows exist.
            detailLink = "<div class=\"detail\"><a href=\"ContactDetail.aspx?cid=" + row["id"].ToString().Trim() + "\">" + detailText + "</a></div>";
        }

        string toBeContinued = "";
        string thatsAll = "";

        // The contact-info wrapper is written only when there is something to wrap.
        if (alias.Length > 0 || position.Length > 0 || theHtmlTable.Length > 0)
        {
            toBeContinued = "<div class=\"contact-info\">\n";
            thatsAll = "</div>\n";
        }

        // The column count is formatted as an integer into "column{0}". Empty parts leave blank
        // lines in the template but no extra elements.
        string contact = string.Format(template, columns, image, alias, position, theHtmlTable,
                                       detailLink, toBeContinued, thatsAll);

        return contact;
    }

    /// <summary>
    /// Builds a two-cell row: the label cell with class "&lt;css&gt; first" and the value cell with
    /// class "&lt;css&gt;-value second"; both are set as raw HTML, so callers pass encoded text.
    /// </summary>
    private HtmlTableRow createContactInfoRow(string field, string value, string cssClass, bool topVerticalAlign = false)
    {
        HtmlTableRow htr = new HtmlTableRow();

        HtmlTableCell htcFirstInRow = new HtmlTableCell();

        // The shared cssClass prefix lets styling pair the label cell ("x first") with its value
        // cell ("x-value second").
        htcFirstInRow.Attributes["class"] = (cssClass + " first");
        htcFirstInRow.InnerHtml = field;

        if (topVerticalAlign)
	    {
            htcFirstInRow.Style["vertical-align"] = "top";
	    }

        HtmlTableCell htcSecondInRow = new HtmlTableCell();
        htcSecondInRow.Attributes["class"] = (cssClass + "-value second");
        htcSecondInRow.InnerHtml = value;

        htr.Cells.Add(htcFirstInRow);
        htr.Cells.Add(htcSecondInRow);

        return htr;
    }

    /// <summary>
    /// Nothing is needed here, because all rendering happens when ListName is assigned.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //we are using viewstate for this page

    }
}
