using System;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace ZAdmin
{
   /// <summary>
   /// Runs SQL against the site's SQLite database, named by the "zadmin" connection string in
   /// Web.config. Values go in as the parameters @p0, @p1, ... in the order given.
   /// </summary>
   internal static class Database
   {
      private static SqliteCommand createCommand(SqliteConnection connection, string sql, object[] values)
      {
         SqliteCommand command = new SqliteCommand(sql, connection);
         for (int index = 0; index < values.Length; index++)
         {
            command.Parameters.AddWithValue("@p" + index, values[index]);
         }
         return command;
      }

      private static SqliteConnection openConnection()
      {
         SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["zadmin"].ConnectionString);
         connection.Open();
         return connection;
      }

      public static DataTable Query(string sql, params object[] values)
      {
         using (SqliteConnection connection = openConnection())
         using (SqliteCommand command = createCommand(connection, sql, values))
         using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
         {
            DataTable table = new DataTable();
            adapter.Fill(table);
            return table;
         }
      }

      /// <summary>
      /// The first row of the query, or null when it returns none.
      /// </summary>
      public static DataRow QueryRow(string sql, params object[] values)
      {
         DataTable table = Query(sql, values);
         return table.Rows.Count > 0 ? table.Rows[0] : null;
      }

      public static int Execute(string sql, params object[] values)
      {
         using (SqliteConnection connection = openConnection())
         using (SqliteCommand command = createCommand(connection, sql, values))
         {
            return command.ExecuteNonQuery();
         }
      }
   }
}
