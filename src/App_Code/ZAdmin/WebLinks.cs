using System;
using System.Data;

namespace ZAdmin
{
   public static class WebLinks
   {
      /// <summary>
      /// Every web link when all is true, else only the published ones.
      /// </summary>
      public static DataTable GetWebLinks(bool all)
      {
         return Database.Query("SELECT id, title, url, thumbnail FROM web_links WHERE published = 1 OR @p0 ORDER BY id", all);
      }

      /// <summary>
      /// Counts one click on the link.
      /// </summary>
      public static void ClickWebLink(int id)
      {
         Database.Execute("UPDATE web_links SET clicks = clicks + 1 WHERE id = @p0", id);
      }
   }
}
