/*
 * Hides the repeater items that fall outside the current page during PreRender, then writes one
 * link a page. PreRender must run before Render, because it sets pageCount and currentPage, which
 * Render reads. Each link points at the current page's file name, carrying the other query
 * parameters encoded again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Utils;

namespace ZAdmin
{
   /// <summary>
   /// Pages the items of the repeater named by PagedControlID: only the items of the current page
   /// show, the page number coming from the "page" query string parameter, and a link is rendered
   /// for each page, keeping the other query string parameters.
   /// </summary>
   public class Pager : Control
   {
      private int pageSize = 10;
      private int pageCount;
      private int currentPage;

      public int PageSize
      {
         get { return this.pageSize; }
         set { this.pageSize = value; }
      }

      public string PagedControlID { get; set; }

      protected override void OnPreRender(EventArgs e)
      {
         base.OnPreRender(e);

         Repeater repeater = (Repeater)this.NamingContainer.FindControl(this.PagedControlID);
         // Rounds up: 25 items at 10 a page give (25 + 9) / 10 = 3 pages; no items give 0 pages,
         // and Render then writes an empty list.
         this.pageCount = (repeater.Items.Count + this.pageSize - 1) / this.pageSize;

         int page;
         if (!int.TryParse(this.Page.Request.QueryString["page"], out page) || page < 1)
         {
            page = 1;
         }
         // Clamps the request to the last page, so page=5 of 3 shows page 3; with no pages
         // Math.Max keeps it at 1.
         this.currentPage = Math.Min(page, Math.Max(this.pageCount, 1));

         // Page 3 at 10 a page shows items 20 to 29.
         int first = (this.currentPage - 1) * this.pageSize;
         foreach (RepeaterItem item in repeater.Items)
         {
            item.Visible = item.ItemIndex >= first && item.ItemIndex < first + this.pageSize;
         }
      }

      protected override void Render(HtmlTextWriter writer)
      {
         HttpRequest request = this.Page.Request;
         string query = string.Empty;
         foreach (string key in request.QueryString.AllKeys)
         {
            // AllKeys can hold null for a parameter written without a name; "page" is dropped in
            // any case so that each link sets its own.
            if (key != null && key.ToLower() != "page")
            {
               // Each pair ends in "&", so "page=" can follow directly, as in "q=ocean&page=3".
               query += HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(request.QueryString[key]) + "&";
            }
         }

         writer.WriteLine("<ul class=\"pager\">");
         for (int page = 1; page <= this.pageCount; page++)
         {
            if (page == this.currentPage)
            {
               writer.WriteLine("  <li><span class=\"pagenav selected\">" + page + "</span></li>");
            }
            else
            {
               string url = Misc.GetCurrentPageName() + "?" + query + "page=" + page;
               // The attribute encoding turns each "&" into "&amp;".
               writer.WriteLine("  <li><a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\" class=\"pagenav\">" + page + "</a></li>");
            }
         }
         writer.WriteLine("</ul>");
      }
   }
}
