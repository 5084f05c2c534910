using System;
using System.Data;

namespace ZAdmin
{
   /// <summary>
   /// Stored article list layouts, rows of the articles_list table.
   /// </summary>
   public static class ArticlesList
   {
      public static DataRow GetArticlesListByID(int id)
      {
         return Database.QueryRow("SELECT * FROM articles_list WHERE id = @p0", id);
      }

      public static DataRow GetArticlesListByName(string name)
      {
         return Database.QueryRow("SELECT * FROM articles_list WHERE name = @p0", name);
      }

      /// <summary>
      /// The table's columns with no rows, for a layout made up on the spot.
      /// </summary>
      public static DataTable GetArticlesListMetaData()
      {
         return Database.Query("SELECT * FROM articles_list WHERE 0");
      }
   }
}
