using System;
using System.Data;

namespace ZAdmin
{
   /// <summary>
   /// Stored contacts list layouts, rows of the contacts_lists table.
   /// </summary>
   public static class Contacts_Lists
   {
      public static DataRow GetListByName(string name)
      {
         return Database.QueryRow("SELECT * FROM contacts_lists WHERE name = @p0", name);
      }
   }
}
