using System;
using System.Data;

namespace ZAdmin
{
   public static class Articles
   {
      /// <summary>
      /// The articles that the filter selects, in the given order. Both are SQL fragments built by
      /// the caller over the columns of the articles table and display_author, the author's alias
      /// when set, else the author.
      /// </summary>
      public static DataTable GetArticles(string filter, string order)
      {
         return Database.Query("SELECT * FROM (SELECT *, CASE WHEN author_alias <> '' THEN author_alias ELSE author END AS display_author FROM articles) WHERE " + filter + " ORDER BY " + order);
      }

      /// <summary>
      /// The article with the given id, or null when there is none.
      /// </summary>
      public static DataRow GetArticleByID(int id)
      {
         return Database.QueryRow("SELECT * FROM articles WHERE id = @p0", id);
      }

      /// <summary>
      /// At most count published articles, the most read first.
      /// </summary>
      public static DataTable GetPopularArticles(int count)
      {
         return Database.Query("SELECT id AS ID, column_id, title FROM articles WHERE published = 1 ORDER BY read_count DESC, id LIMIT @p0", count);
      }

      /// <summary>
      /// The published articles whose title, summary or text holds the keywords, newest first;
      /// description is left empty for the caller.
      /// </summary>
      public static DataTable SearchArticles(string keywords)
      {
         return Database.Query("SELECT id, title, text, heading, '' AS description FROM articles WHERE published = 1 AND (title LIKE @p0 OR summary LIKE @p0 OR text LIKE @p0) ORDER BY date DESC, id", "%" + keywords + "%");
      }
   }
}
