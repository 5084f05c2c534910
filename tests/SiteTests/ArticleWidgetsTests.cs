/*
 * Checks the home page's popular and columns lists and the search results on Default.aspx, reading
 * the HTML the fixture serves once each test has seeded its tables. The constructor empties
 * articles and columns, so each test sees only its own rows.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    [Collection("site")]
    public class ArticleWidgetsTests
    {
        private readonly Site site;

        public ArticleWidgetsTests(Site site)
        {
            this.site = site;
            site.Sql("DELETE FROM articles; DELETE FROM columns;");
        }

        private static string Part(string html, string start)
        {
            // Lazy and single-line, so the block ends at the first "</ul>" or "</div>" that starts
            // a line.
            return Regex.Match(html, Regex.Escape(start) + ".*?\n</(ul|div)>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void PopularListsTheTenMostReadPublishedArticles()
        {
            // Ids 1 to 12 with read_count id * 10 and column id % 3, plus an unpublished article
            // with the most reads.
            site.Sql(@"WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 12)
                    INSERT INTO articles (id, column_id, title, read_count) SELECT i, i % 3, 'Popular ' || i, i * 10 FROM n;
                INSERT INTO articles (id, column_id, title, read_count, published) VALUES (13, 1, 'Unpublished', 1000, 0);");
            string popular = Part(site.Get(""), "<ul class=\"popular\">");
            var items = Regex.Matches(popular, "<li class=\"([^\"]+)\"><a href=\"Detail.aspx\\?ID=(\\d+)\">").Select(m => m.Groups[1].Value + "|" + m.Groups[2].Value).ToList();
            Assert.Equal(10, items.Count);
            // Each class holds the rank, aid and cid, with first or last added at the ends: id 12
            // has 120 reads and column 12 % 3 = 0; the tenth is id 3, so ids 1 and 2 drop out.
            Assert.Equal("1 aid12 cid0 first|12", items[0]);
            Assert.Equal("2 aid11 cid2|11", items[1]);
            Assert.Equal("10 aid3 cid0 last|3", items[9]);
            Assert.DoesNotContain("Unpublished", popular);
        }

        [Fact]
        public void ColumnsListsEachColumnInOrder()
        {
            site.Sql("INSERT INTO columns (ID, name) VALUES (7, 'Sport'), (3, 'News'), (9, 'Arts');");
            string columns = Part(site.Get(""), "<ul class=\"columns\">");
            // Inserted as 7, 3, 9 but listed by ID.
            Assert.Matches("<li class=\"1 cid3 first\">News</li>\\s*<li class=\"2 cid7\">Sport</li>\\s*<li class=\"3 cid9 last\">Arts</li>", columns);

            site.Sql("DELETE FROM columns WHERE ID <> 7;");
            // A lone column is marked last, not first.
            Assert.Contains("<li class=\"1 cid7 last\">Sport</li>", site.Get(""));
        }

        [Fact]
        public void SearchListsThePublishedArticlesThatHoldTheKeywords()
        {
            // Eighty repetitions make the text long enough that the excerpt must be cut.
            string text = "<p>The <b>river</b> runs " + string.Concat(Enumerable.Repeat("far away ", 80)) + "</p>";
            site.Sql(@"INSERT INTO articles (id, column_id, title, heading, summary, text, published) VALUES
                (1, 1, 'By the river', 'River head', '', '" + text + @"', 1),
                (2, 1, 'Lake', '', 'a river in the summary', 'still water', 1),
                (3, 1, 'Desert', '', '', 'dry', 1),
                (4, 1, 'Draft river', '', '', 'river', 0);");
            string results = Part(site.Get("Default.aspx?q=river"), "<div class=\"search-results\">");
            Assert.Contains("<h3>Search results for \"river\"</h3>", results);
            // The link carries the heading, or "Article Detail" when there is none, as for Lake.
            Assert.Contains("<a href=\"Detail.aspx?ID=1&title=River+head\">By the river</a>", results);
            Assert.Contains("<a href=\"Detail.aspx?ID=2&title=Article+Detail\">Lake</a>", results);
            Assert.DoesNotContain("Desert", results);
            Assert.DoesNotContain("Draft", results);
            // The no-articles marker appears only when nothing matches.
            Assert.DoesNotContain("no-articles", results);

            string excerpt = Regex.Match(results, "<p>(The river runs [^<]*)</p>").Groups[1].Value;
            // The excerpt has its tags stripped, is cut at a word and ends with "...".
            Assert.EndsWith("far away ...", excerpt);
            Assert.InRange(excerpt.Length, 480, 504);
        }

        [Fact]
        public void SearchEncodesTheKeywordsAndTellsWhenNothingMatches()
        {
            // The keywords are HTML-encoded in the heading.
            Assert.Contains("<h3>Search results for \"&lt;b&gt;\"</h3>", site.Get("Default.aspx?q=%3Cb%3E"));
            Assert.Contains("<p class=\"no-articles\">No articles were found.</p>", site.Get("Default.aspx?q=nothing"));
            // With no q, no results block is written at all.
            Assert.DoesNotContain("search-results", site.Get("Default.aspx"));
        }

        [Fact]
        public void SearchPagesItsResults()
        {
            // Twenty-five matching articles, ids 10 to 34, dated later as the id grows.
            site.Sql(@"WITH RECURSIVE n(i) AS (SELECT 10 UNION ALL SELECT i + 1 FROM n WHERE i < 34)
                INSERT INTO articles (id, column_id, title, text, date) SELECT i, 1, 'Ocean ' || i, 'ocean', '2026-01-01 10:00:' || i FROM n;");
            string first = site.Get("Default.aspx?q=ocean");
            Assert.Equal(10, Regex.Matches(first, "class=\"search-result\"").Count);
            // At 10 a page they make 3 pages; each link keeps q and shows "&" encoded.
            Assert.Contains("<a href=\"Default.aspx?q=ocean&amp;page=3\" class=\"pagenav\">3</a>", first);

            string third = site.Get("Default.aspx?q=ocean&page=3");
            var ids = Regex.Matches(third, ">Ocean (\\d+)</a></h4>").Select(m => m.Groups[1].Value);
            // Newest first, 34 to 25 fill page 1 and 24 to 15 page 2, so page 3 holds 14 to 10.
            Assert.Equal("14,13,12,11,10", string.Join(",", ids));
            Assert.Contains("<a href=\"Default.aspx?q=ocean&amp;page=1\" class=\"pagenav\">1</a>", third);
            Assert.Contains("<span class=\"pagenav selected\">3</span>", third);
        }
    }
}
