using System;
using System.IO;
using System.Web;

namespace Utils
{
   public static class Misc
   {
      /// <summary>
      /// The file name of the current request, for example "Pages.aspx".
      /// </summary>
      public static string GetCurrentPageName()
      {
         return Path.GetFileName(HttpContext.Current.Request.Path);
      }
   }
}
