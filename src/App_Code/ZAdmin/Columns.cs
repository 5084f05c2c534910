/*
 * Reads every column's ID and name, ordered by ID.
 */
using System;
using System.Data;

namespace ZAdmin
{
   public static class Columns
   {
      public static DataTable GetColumns()
      {
         return Database.Query("SELECT ID, name FROM columns ORDER BY ID");
      }
   }
}
