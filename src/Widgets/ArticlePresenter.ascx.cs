/*
 * Renders a parsed article into a literal and builds the modules embedded in it, each inside its
 * own wrapper div. ParseArticle stores module names, holder ids and property strings as three
 * parallel lists in ViewState, and Page_Load splits them back into index-aligned arrays. Page_Load
 * then loads each module and registers a script that moves its markup into its holder on the
 * client. Page_Init reads the minimize_viewstate setting, which decides whether ParseArticle
 * parses again on postbacks. A module that fails to load or attach is replaced by an inline error
 * span, so the rest of the article still renders.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ReflectionEase;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web.UI.WebControls.Adapters;
using Geekees.Common.Controls;
using System.ServiceModel;
using ZAdmin;
using Utils;
using MethodExtensions;

public partial class widgets_ArticlePresenter : System.Web.UI.UserControl
{
   /// <summary>
   /// Parses the article on the first request, and again on a postback when the article's view
   /// state is minimized, and keeps the module list, holder ids and property strings in ViewState
   /// so Page_Load can rebuild the modules on every request, postbacks included.
   /// </summary>
   public void ParseArticle(string textToParse)
   {
      // On a postback the article and the modules come back from ViewState, so parsing again
      // would only repeat that work, unless the article's view state is off.
      if (this.IsPostBack && this.litArticle.EnableViewState) return;

      // Page_Load reads the three lists by a shared index, so the nth entry of each must describe
      // the same module.
      ArticleParser.ArticleContents contents = ArticleParser.GetParsedArticle(textToParse, this.Page);

      this.ViewState["modules"] = contents.Modules;
      this.ViewState["modules-holders"] = contents.ModuleHolders;
      this.ViewState["modules-properties"] = contents.ModuleProperties;

      litArticle.Text = contents.HTML;
   }

   protected void Page_Init(object sender, EventArgs e)
   {
      DataTable configuration = null;
      // The cached application table is used when present; otherwise the configuration is loaded
      // here, and the result is not written back to Application.
      if (this.Application["app_config"] == null)
      {
         configuration = ZAdmin.Configuration.GetConfiguration();
      }
      else
      {
         configuration = this.Application["app_config"] as DataTable;
      }

      // Every row is scanned, so if minimize_viewstate appears twice the last row wins; if it is
      // absent, the literal keeps the EnableViewState value from its markup.
      foreach (DataRow dr in configuration.Rows)
      {
         string cfgKey = dr["key"].ToString().Trim();

         if (cfgKey == "minimize_viewstate")
         {
            // Trimmed and lower-cased, so " True " counts as true; any other value, including
            // empty, leaves view state on.
            bool toMinimize = dr["value"].ToString().Trim().ToLower() == "true";
            if (toMinimize)
            {
               // With view state off the literal's text is not restored on postback, and
               // ParseArticle's early return checks this flag so that it parses again.
               this.litArticle.EnableViewState = false;
            }
            else
            {
               this.litArticle.EnableViewState = true;
            }
         }
      }
   }

   protected void Page_Load(object sender, EventArgs e)
   {
      // All three lists must be present, or no modules are built.
      if (this.ViewState["modules"] == null || this.ViewState["modules-holders"] == null || this.ViewState["modules-properties"] == null)
      {
         return;
      }
      string modules = this.ViewState["modules"].ToString();
      string moduleHolders = this.ViewState["modules-holders"].ToString();
      string moduleProperties = this.ViewState["modules-properties"].ToString();

      if (modules.Length > 0)
      {
         // Names and holders drop empty entries, but properties keep them, so a module without
         // properties still holds its slot: modules "Poll;News;" give ["Poll","News"], and
         // properties "p1" + char 3 give ["p1",""], leaving News with empty properties.
         string[] moduleCollection = modules.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
         string[] moduleHolderCollection = moduleHolders.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
         string[] modulePropertiesCollection = moduleProperties.Split(Convert.ToChar(3).ToString().ToCharArray());

         for (int moduleIndex = 0; moduleIndex < moduleCollection.Length; moduleIndex++)
         {
            string moduleName = moduleCollection[moduleIndex].Trim();
            // Names starting with ".Z." go through MasterPageManager; all others are user controls
            // under ~/Widgets/custom.
            bool isZModule = moduleName.StartsWith(".Z.");
            string holder = moduleHolderCollection[moduleIndex].Trim();
            string properties = modulePropertiesCollection[moduleIndex];

            // A new GUID per module per request, with braces and hyphens removed, gives a
            // 32-hex-digit id for the wrapper div and the script key.
            string uid = Guid.NewGuid().ToString();
            string controlId = uid.Replace("{", "").Replace("}", "").Replace("-", "");

            string startTag = string.Format("<div id='ctrl_{0}'>", controlId);
            string endTag = "</div>";

            System.Web.UI.Control control = null;

            try
            {
               if (isZModule)
               {
                  // ".Z.Menu" becomes "{E}Menu"; because ';' separates module names in the stored
                  // list, a semicolon inside a name is carried as character 3 and restored here.
                  string zname = "{E}" + moduleName.Substring(3).Replace(Convert.ToChar(3).ToString(), ";");
                  control = MasterPageManager.GetZAdminControl(zname, this.Page);
               }
               else
               {
                  control = LoadControl("~/Widgets/custom/" + moduleName + ".ascx");
                  Agent ctrlAgent = new Agent(control);

                  if (properties.Length > 0)
                  {
                     // Pairs are separated by char 2 and name from value by char 1: "Title" \x01
                     // "News" \x02 "Count" \x01 "5" sets Title and Count; a pair with no char 1 is
                     // skipped.
                     string[] propCollection = properties.Split(Convert.ToChar(2).ToString().ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                     foreach (string propValue in propCollection)
                     {
                        string[] propPair = propValue.Split(Convert.ToChar(1));

                        if (propPair.Length > 1)
                        {
                           string propName = propPair[0];
                           string propVal = propPair[1];
                           ctrlAgent.SetObjectProperty(propName, propVal);
                        }
                     }
                  }
               }
            }
            catch (Exception err)
            {
               // The error span replaces the module, but the wrapper div and move script are still
               // emitted for it.
               control = new LiteralControl("<span style='display:inline-block; font-weight:bold; color:red; border:1px maroon dashed; padding:5px;'>Module Load Error: " + err.Message + "</span>");
            }

            // The wrapper literal, the control and the closing literal are added in this order so
            // that the module renders inside ctrl_<id>, where the script looks for it.
            phModules.Controls.Add(new LiteralControl(startTag));
            try
            {
               phModules.Controls.Add(control);
            }
            catch (Exception ex)
            {
               control = new LiteralControl("<span style='display:inline-block; font-weight:bold; color:red; border:1px maroon dashed; padding:5px;'>Module Load Error: " + ex.Message + "</span>");
               phModules.Controls.Add(control);
            }
            phModules.Controls.Add(new LiteralControl(endTag));

            // The script copies the wrapper's inner HTML as a string into the holder and empties
            // the wrapper, so handlers bound to the old nodes do not move with it; the holder id
            // is placed into the selector without escaping.
            string jsMoveControl = @"<script language='javascript' type='text/javascript'>
$(document).ready(function () {
var newHtml = $('#ctrl_" + controlId + @"').html();
$('#ctrl_" + controlId + @"').empty();
$('#" + holder + @"').html(newHtml);
});
</script>
";
            // The key includes the control id, so each module's script is registered separately.
            this.Page.RegisterStartupScript("movecontrol_" + controlId, jsMoveControl);
         }
      }
   }
}
