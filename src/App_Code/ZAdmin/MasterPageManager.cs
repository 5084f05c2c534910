using System;
using System.Web.UI;
using ReflectionEase;

namespace ZAdmin
{
   public static class MasterPageManager
   {
      /// <summary>
      /// Loads a site widget from a name such as "{E}ArticlesList;Categories=3;Name=": the widget
      /// ~/Widgets/ArticlesList.ascx with each property set in the order written.
      /// </summary>
      public static Control GetZAdminControl(string name, Page page)
      {
         if (name.StartsWith("{E}"))
         {
            name = name.Substring(3);
         }

         string[] parts = name.Split(';');
         Control control = page.LoadControl("~/Widgets/" + parts[0].Trim() + ".ascx");
         Agent agent = new Agent(control);

         for (int index = 1; index < parts.Length; index++)
         {
            string[] pair = parts[index].Split(new char[] { '=' }, 2);
            if (pair[0].Trim().Length > 0)
            {
               agent.SetObjectProperty(pair[0].Trim(), pair.Length > 1 ? pair[1] : string.Empty);
            }
         }

         return control;
      }
   }
}
