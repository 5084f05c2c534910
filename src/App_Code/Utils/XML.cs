using System;
using System.IO;
using System.Xml.Xsl;

namespace Utils
{
   public static class XML
   {
      /// <summary>
      /// The XML, a file path or a URL, transformed by the XSLT file.
      /// </summary>
      public static string TransformXML(string xml, string xsl)
      {
         XslCompiledTransform transform = new XslCompiledTransform();
         transform.Load(xsl);

         using (StringWriter output = new StringWriter())
         {
            transform.Transform(xml, null, output);
            return output.ToString();
         }
      }
   }
}
