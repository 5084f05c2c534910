/*
 * Renders a server control into an in-memory writer and returns the markup as a string, for
 * callers that need the HTML rather than page output.
 */
using System;
using System.IO;
using System.Web.UI;

namespace Utils
{
   public static class ControlRenderer
   {
      /// <summary>
      /// The HTML that the control renders.
      /// </summary>
      public static string RenderControl(Control control)
      {
         using (StringWriter output = new StringWriter())
         using (HtmlTextWriter writer = new HtmlTextWriter(output))
         {
            control.RenderControl(writer);
            return output.ToString();
         }
      }
   }
}
