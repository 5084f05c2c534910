using System;
using System.Data;

namespace ZAdmin
{
   /// <summary>
   /// The site's pages in the order they were added; parent is the page_id of the parent page,
   /// empty for a page at the root.
   /// </summary>
   public static class Pages
   {
      public static DataTable GetPages()
      {
         return Database.Query("SELECT page_id, title, parent, enable_click, enable_redirect, redirect_url FROM pages ORDER BY rowid");
      }
   }
}
