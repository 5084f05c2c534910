using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.UI;

namespace ZAdmin
{
   /// <summary>
   /// Finds the module tags in an article's text. {module:Name|Prop=Value|...} names a custom
   /// module in ~/Widgets/custom/, {widget:Name;Prop=Value;...} a site widget in ~/Widgets/.
   /// </summary>
   public static class ArticleParser
   {
      public class ArticleContents
      {
         /// <summary>The article with each tag replaced by its empty holder element.</summary>
         public string HTML;
         /// <summary>Module names joined by ';'.</summary>
         public string Modules;
         /// <summary>Holder ids joined by ';', in the order of Modules.</summary>
         public string ModuleHolders;
         /// <summary>
         /// Per module its properties, name + char 1 + value pairs joined by char 2; the modules'
         /// strings joined by char 3, an empty one for a module with none.
         /// </summary>
         public string ModuleProperties;
      }

      private static readonly Regex moduleTag = new Regex(@"\{(module|widget):([^{}]+)\}");

      public static ArticleContents GetParsedArticle(string text, Page page)
      {
         List<string> modules = new List<string>();
         List<string> holders = new List<string>();
         List<string> properties = new List<string>();

         string html = moduleTag.Replace(text, delegate(Match tag)
         {
            string body = tag.Groups[2].Value;
            string holder = "zholder_" + Guid.NewGuid().ToString("N");

            if (tag.Groups[1].Value == "widget")
            {
               // A widget carries its properties in its name, for MasterPageManager.
               modules.Add(".Z." + body.Replace(";", Convert.ToChar(3).ToString()));
               properties.Add(string.Empty);
            }
            else
            {
               string[] parts = body.Split('|');
               List<string> pairs = new List<string>();
               for (int index = 1; index < parts.Length; index++)
               {
                  string[] pair = parts[index].Split(new char[] { '=' }, 2);
                  // A property written without "=" has no value; ArticlePresenter skips it.
                  pairs.Add(pair.Length > 1 ? pair[0].Trim() + Convert.ToChar(1) + pair[1] : pair[0].Trim());
               }
               modules.Add(parts[0].Trim());
               properties.Add(string.Join(Convert.ToChar(2).ToString(), pairs.ToArray()));
            }
            holders.Add(holder);

            return "<div id=\"" + holder + "\"></div>";
         });

         ArticleContents contents = new ArticleContents();
         contents.HTML = html;
         contents.Modules = string.Join(";", modules.ToArray());
         contents.ModuleHolders = string.Join(";", holders.ToArray());
         contents.ModuleProperties = string.Join(Convert.ToChar(3).ToString(), properties.ToArray());
         return contents;
      }
   }
}
