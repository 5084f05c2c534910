using System;
using System.Data;

namespace ZAdmin
{
   public static class XmlContent
   {
      /// <summary>
      /// The XML content stored under the name: its XML file or URL and its XSLT file.
      /// </summary>
      public static DataTable GetXmlContent(string name)
      {
         return Database.Query("SELECT * FROM xml_content WHERE name = @p0", name);
      }
   }
}
