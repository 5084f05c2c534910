using System;
using System.Data;

namespace ZAdmin
{
   public static class Contacts
   {
      /// <summary>
      /// The contacts category with the given id (its field labels), or null when there is none.
      /// </summary>
      public static DataRow GetCategoryByID(int id)
      {
         return Database.QueryRow("SELECT * FROM contacts_categories WHERE id = @p0", id);
      }

      /// <summary>
      /// The contacts that the filter selects, in the given order; both are SQL fragments built by
      /// the caller over the columns of the contacts table.
      /// </summary>
      public static DataTable GetContactsExt(string filter, string sort)
      {
         return Database.Query("SELECT * FROM contacts WHERE " + filter + " ORDER BY " + sort);
      }
   }
}
