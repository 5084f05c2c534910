/*
 * Runs the site through the shared fixture to check how article text with module and widget tags
 * is rendered: where a module lands and the script that moves it, load errors, and the
 * ArticlesList widget's stored and ad-hoc layouts, orderings and paging. xUnit makes a new
 * instance for each test, so the constructor's rewrite of articles and articles_list gives every
 * test the same rows.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    /// <summary>
    /// The "site" collection shares one fixture with ArticleWidgetsTests and runs their tests one
    /// at a time, which the shared database needs.
    /// </summary>
    [Collection("site")]
    public class ArticleTests
    {
        private readonly Site site;

        public ArticleTests(Site site)
        {
            this.site = site;
            // Seven published articles of columns 1 and 2, newest last, and an unpublished one.
            site.Sql(@"DELETE FROM articles; DELETE FROM articles_list;
                INSERT INTO articles_list (id, name, categories, leading, intro, links, columns, ordering, spaging, spaging_results)
                    VALUES (7, 'news', '1;2', 1, 2, 2, 2, 'DD', 1, 1);
                INSERT INTO articles (id, column_id, title, heading, date, read_count, published) VALUES
                    (11, 1, 'Alpha', '', '2026-01-01', 30, 1), (12, 2, 'Bravo', '', '2026-01-02', 10, 1),
                    (13, 1, 'Charlie', '', '2026-01-03', 70, 1), (14, 2, 'Delta', '', '2026-01-04', 20, 1),
                    (15, 1, 'Echo', '', '2026-01-05', 50, 1), (16, 2, 'Foxtrot', '', '2026-01-06', 60, 1),
                    (17, 1, 'Golf', 'Head G', '2026-01-07', 40, 1), (18, 1, 'Hidden', '', '2026-01-08', 99, 0);");
        }

        /// <summary>The titles that an ArticlesList shows, leading, intro and links in order.</summary>
        private static string Titles(string html)
        {
            // Captures the link text of every title in an h2 or a link item, in page order.
            return string.Join(",", Regex.Matches(html, "(?:<h2>|<li class=\"link-item[^\"]*\">)<a href=\"[^\"]*\">([^<]+)</a>").Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// Escaped, so quotes and brackets in the text are matched literally.
        /// </summary>
        private static int Count(string html, string text)
        {
            return Regex.Matches(html, Regex.Escape(text)).Count;
        }

        [Fact]
        public void ArticlePresenterMovesAModuleIntoItsHolder()
        {
            // The parser leaves an empty zholder_ div where the tag stood; the module renders
            // elsewhere in a ctrl_ wrapper, and the script copies the wrapper's HTML into the
            // holder.
            string html = site.Article("<p>Intro</p>{module:Hello|Greeting=Hi}<p>End</p>");
            string holder = Regex.Match(html, "<p>Intro</p><div id=\"(zholder_\\w+)\"></div><p>End</p>").Groups[1].Value;
            string wrapper = Regex.Match(html, "<div id='(ctrl_\\w+)'>\\s*<span class=\"hello\">Hi</span>\\s*</div>").Groups[1].Value;
            Assert.NotEmpty(holder);
            Assert.NotEmpty(wrapper);
            // Both statements must name the ids found above, tying this wrapper to this holder.
            Assert.Contains("var newHtml = $('#" + wrapper + "').html();", html);
            Assert.Contains("$('#" + holder + "').html(newHtml);", html);

            // With the article's view state minimized, a postback parses the article again.
            site.Sql("INSERT INTO configuration VALUES ('minimize_viewstate', 'true');");
            // The posted form is the one from the preceding GET.
            html = Site.ResponseHtml(site.PostBack("Detail.aspx?ID=1&title=Host", site.Get("Detail.aspx?ID=1&title=Host")));
            // Removed at once, because the constructor does not reset configuration for later
            // tests.
            site.Sql("DELETE FROM configuration WHERE key = 'minimize_viewstate';");
            // Searched for again, since each parse makes a new GUID for the holder.
            holder = Regex.Match(html, "<p>Intro</p><div id=\"(zholder_\\w+)\"></div><p>End</p>").Groups[1].Value;
            Assert.NotEmpty(holder);
            Assert.Contains("$('#" + holder + "').html(newHtml);", html);
        }

        [Fact]
        public void AMissingModuleShowsAnErrorAndTheRestOfTheArticle()
        {
            // One module that fails to load must not stop the others: its holder stays and Hello
            // still renders.
            string html = site.Article("<p>Intro</p>{module:Missing}<p>End</p>{module:Hello|Greeting=Hi}");
            Assert.Contains("Module Load Error", html);
            Assert.Matches("<p>Intro</p><div id=\"zholder_\\w+\"></div><p>End</p>", html);
            Assert.Contains("<span class=\"hello\">Hi</span>", html);
        }

        [Fact]
        public void ArticlesListShowsAStoredListByName()
        {
            string html = site.Article("{widget:ArticlesList;Name=news}");
            // Layout 7 shows 1 leading, 2 intro and 2 links, 5 a page, newest first for columns 1
            // and 2; Hidden is newest but unpublished.
            Assert.Equal("Golf,Foxtrot,Echo,Delta,Charlie", Titles(html));
            // The title parameter is the heading, "Head G" encoded as "Head+G"; an article with no
            // heading gets "Article Detail".
            Assert.Matches("<div class=\"leading-item item-1\">\\s*<h2><a href=\"Detail.aspx\\?ID=17&title=Head\\+G\">Golf</a></h2>", html);
            Assert.Contains("<div class=\"intro-item item-1 column2\">", html);
            Assert.Contains("<div class=\"intro-item item-2 column2\">", html);
            Assert.Contains("<li class=\"link-item item-2\"><a href=\"Detail.aspx?ID=13&title=Article+Detail\">Charlie</a></li>", html);
            // 7 published articles at 5 a page make 2 pages; Next and Last both keep ID and title
            // and add pag_start=2.
            Assert.Contains("<p class=\"counter\">Page 1 of 2</p>", html);
            Assert.Contains("<a href=\"Detail.aspx?ID=1&title=Host&pag_start=2\" class=\"pagenav\">Next</a>", html);
            Assert.Contains("<a href=\"Detail.aspx?ID=1&title=Host&pag_start=2\" class=\"pagenav\">Last</a>", html);

            string second = site.Get("Detail.aspx?ID=1&title=Host&pag_start=2");
            Assert.Equal("Bravo,Alpha", Titles(second));
            Assert.Contains("<p class=\"counter\">Page 2 of 2</p>", second);

            // No columns stored: one intro item a row.
            site.Sql("UPDATE articles_list SET columns = 0;");
            html = site.Article("{widget:ArticlesList;Name=news}");
            Assert.Equal("Golf,Foxtrot,Echo,Delta,Charlie", Titles(html));
            // Two intro items give two row separators.
            Assert.Equal(2, Count(html, "<span class=\"al-row-separator\"></span>"));
        }

        [Fact]
        public void ArticlesListOrderings()
        {
            site.Sql("UPDATE articles_list SET ordering = 'TA', spaging = 0;");
            // With paging off, the layout still lists 5 titles, now by title ascending.
            Assert.Equal("Alpha,Bravo,Charlie,Delta,Echo", Titles(site.Article("{widget:ArticlesList;Name=news}")));
            site.Sql("UPDATE articles_list SET ordering = 'MC';");
            // The page is fetched again with the article that the previous call set up; by read
            // count: Charlie 70, Foxtrot 60, Echo 50, Golf 40, Alpha 30, Hidden's 99 skipped as
            // unpublished.
            Assert.Equal("Charlie,Foxtrot,Echo,Golf,Alpha", Titles(site.Get("Detail.aspx?ID=1")));
        }

        [Fact]
        public void AdHocListShowsThePublishedArticlesOfItsCategories()
        {
            // Twelve published articles, ids 30 to 41, in column 3, dated later as the id grows,
            // plus one unpublished.
            site.Sql(@"WITH RECURSIVE n(i) AS (SELECT 30 UNION ALL SELECT i + 1 FROM n WHERE i < 41)
                    INSERT INTO articles (id, column_id, title, date) SELECT i, 3, 'Third ' || i, '2025-01-01 10:00:' || i FROM n;
                INSERT INTO articles (id, column_id, title, published) VALUES (50, 3, 'Third hidden', 0);");
            string html = site.Article("{widget:ArticlesList;Categories=3;Name=}");
            Assert.Equal(1, Count(html, "class=\"leading-item item-"));
            Assert.Equal(4, Count(html, "class=\"intro-item item-"));
            Assert.Equal(5, Count(html, "class=\"link-item item-"));
            // The first 1 + 4 + 5 = 10 are the newest, 41 down to 32; 31, 30 and the unpublished
            // 50 stay off this page.
            Assert.Equal(string.Join(",", Enumerable.Range(32, 10).Reverse().Select(i => "Third " + i)), Titles(html));

            // -1 selects every column, still only the published articles.
            html = site.Article("{widget:ArticlesList;Categories=-1;Name=}");
            // The 2026 articles come first, newest first, then Third 41 to 39 fill the ten places.
            Assert.Equal("Golf,Foxtrot,Echo,Delta,Charlie,Bravo,Alpha,Third 41,Third 40,Third 39", Titles(html));
        }

        [Fact]
        public void DataIDUsesTheStoredLayoutOverTheGivenCategories()
        {
            site.Sql(@"INSERT INTO articles (id, column_id, title, date) VALUES
                (51, 5, 'Five A', '2025-02-01'), (52, 5, 'Five B', '2025-02-02'), (53, 5, 'Five C', '2025-02-03'),
                (54, 5, 'Five D', '2025-02-04'), (55, 5, 'Five E', '2025-02-05'), (56, 5, 'Five F', '2025-02-06');");
            string html = site.Article("{widget:ArticlesList;Categories=5;DataID=7}");
            // Layout 7's counts apply, 5 a page, but Categories=5 replaces its stored 1;2, so six
            // articles make 2 pages.
            Assert.Equal("Five F,Five E,Five D,Five C,Five B", Titles(html));
            Assert.Contains("Page 1 of 2", html);

            // With no Categories given, the stored categories stay.
            Assert.Equal("Golf,Foxtrot,Echo,Delta,Charlie", Titles(site.Article("{widget:ArticlesList;DataID=7}")));

            // An unknown DataID falls back to the ad-hoc layout: 1 leading, 4 intro, 5 links.
            html = site.Article("{widget:ArticlesList;Categories=5;DataID=99}");
            // With the ad-hoc 10 a page, all six fit on one page.
            Assert.Equal("Five F,Five E,Five D,Five C,Five B,Five A", Titles(html));
            Assert.Equal(4, Count(html, "class=\"intro-item item-"));
            Assert.Contains("Page 1 of 1", html);
        }
    }
}
