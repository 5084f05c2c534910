using System;
using System.Data;

namespace ZAdmin
{
   public static class RandomImages
   {
      /// <summary>
      /// The random image stored under the name: its folder, image types, link and size limits.
      /// </summary>
      public static DataTable GetRandomImageByName(string name)
      {
         return Database.Query("SELECT * FROM random_images WHERE name = @p0", name);
      }
   }
}
