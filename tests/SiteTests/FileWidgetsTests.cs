/*
 * Covers four widgets whose output depends on disk files or database rows: DownloadFiles,
 * RandomImage, WebLinks and XmlContent. The constructor clears their tables, adds the
 * configuration rows and writes the files each widget reads, so the expected HTML follows from
 * both together. Most tests render a widget through site.Article and match the HTML. Some post the
 * returned page back as a click on a named link to check sorting or click counting. Files pulls
 * out the listed download names in page order.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    [Collection("site")]
    public class FileWidgetsTests
    {
        private readonly Site site;

        public FileWidgetsTests(Site site)
        {
            this.site = site;
            // The extension list 'pdf; doc' has a space after the separator, yet both types are
            // listed and c.txt is left out. The 'banner' folder starts with a slash that the
            // rendered src lacks. 'empty' holds only a .txt file, which its jpg filter skips.
            site.Sql(@"DELETE FROM articles; DELETE FROM download_paths; DELETE FROM random_images; DELETE FROM web_links; DELETE FROM xml_content;
                INSERT INTO download_paths (name, location, extensions) VALUES ('docs', 'files/docs', 'pdf; doc');
                INSERT INTO random_images (name, folder, image_types, link, max_width) VALUES ('banner', '/images/banner', 'jpg', 'http://example.org/', 200);
                INSERT INTO random_images (name, folder, image_types) VALUES ('plain', 'images/banner', 'jpg'), ('empty', 'images/empty', 'jpg');
                INSERT INTO xml_content (name, xmlFile, xslFile) VALUES ('feed', 'feed', 'list');");
            // 1536 bytes is expected to display as 1.5 KB (1536 / 1024).
            site.WriteFile("files/docs/a.pdf", new string('x', 1536));
            site.WriteFile("files/docs/b.doc", "doc");
            site.WriteFile("files/docs/c.txt", "txt");
            // Only a doc icon exists, so b.doc gets doc.png and a.pdf falls back to file.png.
            site.WriteFile("images/icons/doc.png", "png");
            site.WriteFile("images/banner/one.jpg", "jpg");
            site.WriteFile("images/banner/two.jpg", "jpg");
            site.WriteFile("images/banner/notes.txt", "txt");
            site.WriteFile("images/empty/notes.txt", "txt");
            // The widget is expected to find the xml_content names 'feed' and 'list' as
            // xml/feed.xml and xslt/list.xslt under App_Data/XMLContent. files/feed.xml is the
            // copy fetched over HTTP in the URL case.
            site.WriteFile("App_Data/XMLContent/xml/feed.xml", "<items><item>First</item><item>Second</item></items>");
            site.WriteFile("files/feed.xml", "<items><item>Remote</item></items>");
            site.WriteFile("App_Data/XMLContent/xslt/list.xslt", @"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
  <xsl:output method=""html"" omit-xml-declaration=""yes""/>
  <xsl:template match=""/""><ul class=""feed""><xsl:for-each select=""items/item""><li><xsl:value-of select="".""/></li></xsl:for-each></ul></xsl:template>
</xsl:stylesheet>");
        }

        private static string Files(string html)
        {
            return string.Join(",", Regex.Matches(html, "<a href=\"files/docs/([^\"]+)\">").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void DownloadFilesListsTheAllowedFilesAndSortsByAClickedHeader()
        {
            string html = site.Article("{widget:DownloadFiles;PointerName=docs}");
            Assert.Equal("a.pdf,b.doc", Files(html));
            Assert.Matches("<img src=\"images/icons/file.png\" alt=\"\" />\\s*<a href=\"files/docs/a.pdf\">a.pdf</a>\\s*</td>\\s*<td>pdf</td>\\s*<td>1.5 KB</td>", html);
            Assert.Contains("<img src=\"images/icons/doc.png\" alt=\"\" />", html);
            Assert.Contains("<th style=\"width:70%\">", html);

            // The first click on Size sorts ascending, putting b.doc (3 bytes) before a.pdf (1536
            // bytes). A second click on the same header flips to descending.
            html = Site.ResponseHtml(site.PostBack("Detail.aspx?ID=1&title=Host", html, "Size"));
            Assert.Equal("b.doc,a.pdf", Files(html));
            Assert.Matches("class=\"selected asc\"[^>]*>Size</a>", html);

            html = Site.ResponseHtml(site.PostBack("Detail.aspx?ID=1&title=Host", html, "Size"));
            Assert.Equal("a.pdf,b.doc", Files(html));
            Assert.Matches("class=\"selected desc\"[^>]*>Size</a>", html);
        }

        [Fact]
        public void DownloadFilesHidesTheColumnsThatAreNotRendered()
        {
            // With the type, date and icon columns off, the name header widens from 70% to 90%.
            // With size and the header row also off, no th remains and the name cell takes 100%.
            site.Sql("UPDATE download_paths SET render_type = 0, render_date = 0, render_icon = 0;");
            string html = site.Article("{widget:DownloadFiles;PointerName=docs}");
            Assert.Contains("<th style=\"width:90%\">", html);
            Assert.DoesNotContain(">Type</a>", html);
            Assert.DoesNotContain("<td>pdf</td>", html);
            Assert.DoesNotContain("images/icons/", html);
            Assert.Contains("<td>1.5 KB</td>", html);

            site.Sql("UPDATE download_paths SET render_size = 0, render_header = 0;");
            html = site.Article("{widget:DownloadFiles;PointerName=docs}");
            Assert.DoesNotContain("<th", html);
            Assert.Contains("<td style=\"width:100%\">", html);
        }

        [Fact]
        public void RandomImageShowsOneImageOfItsFolder()
        {
            string html = site.Article("{widget:RandomImage;Name=banner}");
            // link and max_width wrap the image in an anchor and add a max-width style. Which of
            // the two jpgs appears is random, hence the alternation.
            Assert.Matches("<span class=\"zadmin-randomimage-holder\"><a href=\"http://example.org/\"><img src=\"images/banner/(one|two).jpg\" alt=\"\" style=\"max-width:200px;\" /></a></span>", html);

            html = site.Article("{widget:RandomImage;Name=plain}");
            // With no max_width the style is empty, which leaves two spaces before />.
            Assert.Matches("<span class=\"zadmin-randomimage-holder\"><img src=\"images/banner/(one|two).jpg\" alt=\"\"  /></span>", html);

            html = site.Article("{widget:RandomImage;Name=empty}");
            Assert.DoesNotContain("zadmin-randomimage-holder", html);
        }

        [Fact]
        public void WebLinksShowsThePublishedLinksAndCountsAClick()
        {
            site.Sql(@"INSERT INTO web_links (id, title, url, thumbnail, published) VALUES
                (1, 'Example', 'http://example.com/page', 'favicon', 1), (2, 'Plain', 'http://plain.example.org/', 'default', 1),
                (3, 'Bare', 'http://bare.example.org/', 'none', 1), (4, 'Draft', 'http://draft.example.org/', 'default', 0);");
            string html = site.Get("");
            // 'favicon' asks Google's s2 service for the host of the link's URL (example.com), and
            // 'default' uses the local image. 'none' puts no image before the title, and the
            // unpublished link is not shown.
            Assert.Contains("<img src='http://www.google.com/s2/favicons?domain=example.com' alt='favicon' style='width:16px; height:16px' /> Example</a>", html);
            Assert.Contains("<img src='images/DefaultFavicon.png' alt='favicon' style='width:16px; height:16px' /> Plain</a>", html);
            Assert.Contains("\"> Bare</a>", html);
            Assert.DoesNotContain("Draft", html);

            // A click on Plain answers 302 to its URL and raises only its count, as the
            // concatenated counts of the published rows show.
            var response = site.PostBack("Default.aspx", html, "Plain");
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal("http://plain.example.org/", response.Headers.Location.ToString());
            Assert.Equal("0|1|0", site.Sql("SELECT group_concat(clicks, '|') FROM web_links WHERE published = 1;"));
        }

        [Fact]
        public void XmlContentTransformsAFileOrAUrl()
        {
            Assert.Matches("<ul class=\"feed\">\\s*<li>First</li>\\s*<li>Second</li>\\s*</ul>", site.Article("{widget:XmlContent;XmlName=feed}"));

            // Switching to URL mode points the row at the site's own files/feed.xml, so the same
            // XSLT yields the Remote item.
            site.Sql("UPDATE xml_content SET isXmlUrl = 1, xmlUrl = '" + site.BaseUrl + "files/feed.xml';");
            Assert.Matches("<ul class=\"feed\">\\s*<li>Remote</li>\\s*</ul>", site.Article("{widget:XmlContent;XmlName=feed}"));

            // An unknown name still renders the xml-content wrapper, but empty.
            Assert.Matches("<div class=\"xml-content\">\\s*</div>", site.Article("{widget:XmlContent;XmlName=unknown}"));
        }
    }
}
