/*
 * Checks the menus built from the pages table: the flat pages list, the pages-footer list and the
 * nested multilevel-menu. The constructor seeds two top-level pages and one child (team under
 * about), with friendly URLs off. Each test gets a fresh seed, so it may change pages or
 * configuration. Part cuts one menu out of the page so that assertions see only that menu.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    [Collection("site")]
    public class NavigationTests
    {
        private readonly Site site;

        public NavigationTests(Site site)
        {
            this.site = site;
            site.Sql(@"DELETE FROM pages; DELETE FROM configuration;
                INSERT INTO configuration VALUES ('friendly_url', 'false');
                INSERT INTO pages (page_id, title, parent) VALUES ('about', 'About', ''), ('team', 'Team', 'about'), ('contact', 'Contact', '');");
        }

        private static string Part(string html, string cssClass)
        {
            // Singleline lets . cross newlines, and the lazy match stops at the first </ul> that
            // directly follows a newline. If the menu is absent, Value is the empty string.
            return Regex.Match(html, "<ul class=\"" + cssClass + "\">.*?\n</ul>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void EmptyDatabaseShowsHome()
        {
            site.Sql("DELETE FROM pages; DELETE FROM configuration;");
            string pages = Part(site.Get(""), "pages");
            Assert.Contains("<li class=\"selected first\"><a href=\"Default.aspx\">Home</a></li>", pages);
            // With no pages only Home remains, and numbered items would begin with class="1.
            Assert.DoesNotContain("<li class=\"1", pages);
        }

        [Fact]
        public void PagesListsEachPageAndMarksTheCurrentOne()
        {
            string home = Part(site.Get("Default.aspx"), "pages");
            Assert.Contains("<li class=\"selected first\"><a href=\"Default.aspx\">Home</a></li>", home);
            // Pages are numbered in seeded order, carry their page_id as a class, and the last one
            // gets 'last'. The child page team also appears in the flat list.
            Assert.Contains("<li class=\"1 about\"><a href=\"Pages.aspx?about\">About</a></li>", home);
            Assert.Contains("<li class=\"2 team\"><a href=\"Pages.aspx?team\">Team</a></li>", home);
            Assert.Contains("<li class=\"3 contact last\"><a href=\"Pages.aspx?contact\">Contact</a></li>", home);

            string about = Part(site.Get("Pages.aspx?about"), "pages");
            // On a page view Home loses 'selected' and the page named by the query string gains
            // it.
            Assert.Contains("<li class=\"first\"><a href=\"Default.aspx\">Home</a></li>", about);
            Assert.Contains("<li class=\"1 about selected\"><a href=\"Pages.aspx?about\">", about);
        }

        [Fact]
        public void MultiLevelPagesNestsChildPages()
        {
            string menu = Part(site.Get("Default.aspx"), "multilevel-menu");
            // A page with children gets 'haschildren' and a nested ul whose items carry 'submenu'.
            // This menu links with pageid= rather than the bare id.
            Assert.Matches("<li class=\"about haschildren\">\\s*<a href=\"Pages.aspx\\?pageid=about\">About</a>\\s*<ul>\\s*" +
                "<li class=\"submenu team\">\\s*<a href=\"Pages.aspx\\?pageid=team\">Team</a>\\s*</li>\\s*</ul>\\s*</li>", menu);
            Assert.Matches("<li class=\"contact last\">\\s*<a href=\"Pages.aspx\\?pageid=contact\">Contact</a>", menu);
        }

        [Fact]
        public void MultiLevelPagesDisabledAndRedirectedLinks()
        {
            site.Sql(@"UPDATE pages SET enable_click = 0 WHERE page_id = 'team';
                UPDATE pages SET enable_redirect = 1, redirect_url = 'http://example.org/contact' WHERE page_id = 'contact';
                UPDATE pages SET redirect_url = 'http://example.org/about' WHERE page_id = 'about';");
            string menu = Part(site.Get("Default.aspx"), "multilevel-menu");
            // enable_click = 0 turns the link into a dead # anchor, and enable_redirect = 1 sends
            // the link to redirect_url.
            Assert.Contains("<a href=\"#\" onclick='return false;'>Team</a>", menu);
            Assert.Contains("<a href=\"http://example.org/contact\">Contact</a>", menu);
            // A redirect address without enable_redirect is not used.
            Assert.Contains("<a href=\"Pages.aspx?pageid=about\">About</a>", menu);
        }

        [Fact]
        public void FriendlyUrlsLinkThePageIds()
        {
            site.Sql("UPDATE configuration SET value = 'true' WHERE key = 'friendly_url';");
            string html = site.Get("Default.aspx");
            // With friendly_url true, all three menus link to the bare page_id, and requesting
            // that id as a path selects the page.
            Assert.Contains("<a href=\"team\">Team</a>", Part(html, "multilevel-menu"));
            Assert.Contains("<li class=\"2 team\"><a href=\"team\">Team</a></li>", Part(html, "pages"));
            Assert.Contains("<li class=\"2 team\"><a href=\"team\">Team</a></li>", Part(html, "pages-footer"));

            Assert.Contains("<li class=\"2 team selected\"><a href=\"team\">Team</a></li>", Part(site.Get("team"), "pages"));
        }

        [Fact]
        public void FooterLinksEachPageOnceOnEveryLoad()
        {
            string first = site.Get("Pages.aspx?about");
            string reload = site.Get("Pages.aspx?about");
            // The first load, a reload and a postback must all yield the same footer links.
            // Pages.aspx?Pages.aspx would mean the link prefix was applied twice.
            string postBack = Site.ResponseHtml(site.PostBack("Pages.aspx?about", reload));
            foreach (string html in new[] { first, reload, postBack })
            {
                string footer = Part(html, "pages-footer");
                Assert.Contains("<li class=\"1 about selected\"><a href=\"Pages.aspx?about\">About</a></li>", footer);
                Assert.Contains("<li class=\"3 contact last\"><a href=\"Pages.aspx?contact\">Contact</a></li>", footer);
                Assert.DoesNotContain("Pages.aspx?Pages.aspx", footer);
            }
        }
    }
}
