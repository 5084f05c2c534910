using System;
using System.Data;

namespace ZAdmin
{
   /// <summary>
   /// The site's settings: key and value rows of the configuration table.
   /// </summary>
   public static class Configuration
   {
      public static DataTable GetConfiguration()
      {
         return Database.Query("SELECT \"key\", value FROM configuration");
      }

      public static DataTable GetConfigurationValue(string key)
      {
         return Database.Query("SELECT value FROM configuration WHERE \"key\" = @p0", key);
      }
   }
}
