using System;
using System.Data;

namespace ZAdmin
{
   public static class DownloadPaths
   {
      /// <summary>
      /// The download folder stored under the name: its site location, the extensions it shows and
      /// which columns it renders.
      /// </summary>
      public static DataTable GetDownloadPath(string name)
      {
         return Database.Query("SELECT * FROM download_paths WHERE name = @p0", name);
      }
   }
}
