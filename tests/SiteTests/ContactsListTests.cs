/*
 * Checks the ContactsList widget as it renders inside an article, against a fixed set of contacts.
 * xUnit builds a fresh instance for each test, and the "site" collection runs its tests one at a
 * time, so every test starts from the constructor's reseeded tables and may change them freely.
 * Each test fetches Detail.aspx for article 1, whose text embeds the widget, and checks the HTML
 * with string and regex assertions. Aliases reads the shown contacts in page order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    [Collection("site")]
    public class ContactsListTests
    {
        private readonly Site site;

        public ContactsListTests(Site site)
        {
            this.site = site;
            // Five contacts are in category 2, which the 'staff' list shows, and Zed in category 3
            // must not appear. At two per page the tests expect three pages (Alice,Bob / Carol,Dan
            // / Eve), which is alias order. The category's email column supplies the label for
            // e-mail rows.
            site.Sql(@"DELETE FROM contacts; DELETE FROM contacts_lists; DELETE FROM contacts_categories; DELETE FROM articles;
                INSERT INTO contacts_categories (id, name, email) VALUES (2, 'Staff', 'Mail');
                INSERT INTO contacts_lists (name, category, sort, sort2, columns, cpp, paging, pagingresults, detail, detailtext, visibles, nameclick)
                    VALUES ('staff', 2, 8, 7, 3, 2, 1, 1, 1, 'More', 'Alias;Position;E-mail;Address;Website;Twitter;', 1);
                INSERT INTO contacts (id, category, alias, position, email, semail, address, website) VALUES
                    (1, 2, 'Carol', 'Boss', 'carol@example.org', 1, 'Line 1' || char(10) || 'Line 2', 'http://carol.example.org'),
                    (2, 2, 'Alice', 'Dev', 'alice@example.org', 0, 'One line', 'javascript:alert(1)'),
                    (3, 2, 'Eve', 'Ops', '', 0, '', ''),
                    (4, 2, 'Bob', 'QA', 'bob@example.org', 1, '', ''),
                    (5, 2, 'Dan', 'PM', '', 0, '', ''),
                    (6, 3, 'Zed', 'Other', '', 0, '', '');
                INSERT INTO articles (id, column_id, title, text, published) VALUES (1, 9, 'Staff', '{widget:ContactsList;ListName=staff}', 0);");
        }

        private static string Aliases(string html)
        {
            // Comma-joins the alias link texts in page order, and gives an empty string when there
            // are none; \w+ suits the seeded aliases, which are all single words.
            return string.Join(",", Regex.Matches(html, "<div class=\"alias\"><a href=\"ContactDetail.aspx\\?cid=\\d+\">(\\w+)</a></div>").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void ContactsListShowsTheFirstPageOfTheList()
        {
            string html = site.Get("Detail.aspx?ID=1");
            Assert.Equal("Alice,Bob", Aliases(html));
            // columns = 3 in the list row appears as the column3 class, and two summaries match
            // the two contacts per page.
            Assert.Equal(2, Regex.Matches(html, "<div class=\"contact-summary column3\">").Count);
            Assert.Contains("<div class=\"alias\"><a href=\"ContactDetail.aspx?cid=2\">Alice</a></div>", html);
            Assert.Contains("<div class=\"detail\"><a href=\"ContactDetail.aspx?cid=2\">More</a></div>", html);
            Assert.Contains("<div class=\"position\">Dev</div>", html);
            // Alice hides her e-mail; her website's scheme is not a web address.
            Assert.DoesNotContain("alice@example.org", html);
            Assert.Contains("<a href=\"#\" target=\"_blank\">javascript:alert(1)</a>", html);
            // Bob's semail = 1 gives a mailto link, labelled with the category's 'Mail' rather
            // than the default.
            Assert.Contains("<td class=\"contact-email first\">Mail</td><td class=\"contact-email-value second\"><a href=\"mailto:bob@example.org\">bob@example.org</a></td>", html);
            // Alice's one-line address gets its label without the top-alignment style that the
            // two-line case on page 2 adds.
            Assert.Contains("<td class=\"contact-address first\">Address</td>", html);
        }

        [Fact]
        public void ContactsListPagesKeepTheQueryString()
        {
            string html = site.Get("Detail.aspx?ID=1&title=Staff");
            Assert.Contains("<p class=\"counter\">Page 1 of 3</p>", html);
            // Paging links keep the incoming query string and append clpag_start with the target
            // page number.
            Assert.Contains("<a href=\"Detail.aspx?ID=1&title=Staff&clpag_start=2\" class=\"pagenav\">Next</a>", html);
            Assert.Contains("<a href=\"Detail.aspx?ID=1&title=Staff&clpag_start=3\" class=\"pagenav\">Last</a>", html);

            string second = site.Get("Detail.aspx?ID=1&title=Staff&clpag_start=2");
            Assert.Equal("Carol,Dan", Aliases(second));
            // A two-line address breaks its lines and tops its label.
            Assert.Contains("<td class=\"contact-address first\" style=\"vertical-align:top;\">Address</td><td class=\"contact-address-value second\">Line 1<br/>Line 2</td>", second);
            Assert.Contains("<a href=\"http://carol.example.org\" target=\"_blank\">", second);

            string third = site.Get("Detail.aspx?ID=1&title=Staff&clpag_start=3");
            Assert.Equal("Eve", Aliases(third));
            Assert.Contains("<p class=\"counter\">Page 3 of 3</p>", third);
        }

        [Fact]
        public void ContactsListUsesTheDefaultLabelsWhereTheCategorySetsNone()
        {
            site.Sql("UPDATE contacts_categories SET email = '';");
            Assert.Contains("<td class=\"contact-email first\">E-mail</td>", site.Get("Detail.aspx?ID=1"));
        }

        [Fact]
        public void AnUnknownListShowsNothing()
        {
            site.Sql("UPDATE articles SET text = '{widget:ContactsList;ListName=nobody}';");
            string html = site.Get("Detail.aspx?ID=1");
            // A list name with no matching row renders no list markup and no load error.
            Assert.DoesNotContain("contacts-list", html);
            Assert.DoesNotContain("Module Load Error", html);
        }
    }
}
