/*
 * Builds the site menu markup from the pages table on the first request. populateTreeView arranges
 * pages into an ASTreeView node tree by parent id. Page_Init then gives each row a class string
 * and, unless friendly URLs are on, a Pages.aspx?pageid= link, and stores the table in ViewState.
 * createULMenus and processChildMenus walk the tree and fetch each node's row through getPageByID
 * to write nested li and ul markup into MainMenu. The tree is built before page_id is rewritten,
 * so node values hold bare ids and the lookups add the same prefix.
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
using System.Text;
using ZAdmin;
using Geekees.Common.Controls;
using ReflectionEase;
using Utils;
using MethodExtensions;

public partial class widgets_MultiLevelPages : System.Web.UI.UserControl
{
   private void populateTreeView(DataTable pages)
   {
      // Marks child rows already attached; the value stays empty until a row is placed.
      pages.Columns.Add("inserted");

      // Populate first onlevel nodes
      MenuControl.RootNode.ChildNodes.Clear();

      // Only rows with an empty parent become top-level nodes.
      MenuControl.RootNodeValue = "__root";
 
      foreach (DataRow dRow in pages.Rows)
      {
         string title = dRow["title"].ToString().Trim();
         string page_id = dRow["page_id"].ToString().Trim();
         string parent = dRow["parent"].ToString().Trim();

         if (parent.Length == 0)
         {
            ASTreeViewNode node = new ASTreeViewNode(title, page_id, "~/z-admin/images/web_page.png");
            MenuControl.RootNode.AppendChild(node);
         }
      }

      // Now, add the rest of the child nodes
      bool found; 
      bool progress;

      // Each pass attaches the children whose parent node already exists. Passes repeat while some
      // child is still unplaced and the last pass placed at least one, so rows whose parent never
      // appears are left out. If C (parent B) precedes B (parent A), pass 1 places B and pass 2
      // places C.
      do {
         found = false;
         progress = false;

         foreach (DataRow dRow in pages.Rows)
         {
            string title = dRow["title"].ToString().Trim();
            string page_id = dRow["page_id"].ToString().Trim();
            string parent = dRow["parent"].ToString().Trim();

            if (parent.Length > 0)
            {
               if (dRow["inserted"].ToString().Trim() == "") {
                  ASTreeViewNode node = new ASTreeViewNode(title, page_id, "~/z-admin/images/web_page.png");
                  ASTreeViewNode parentNode = null;
                  getNodeByID(MenuControl.RootNode, parent, ref parentNode);

                  if (parentNode == null)
                  {
                     found = true;
                  }
                  else
                  {
                     parentNode.AppendChild(node);
                     dRow["inserted"] = "1";
                     progress = true;
                  }
               }
            }
         }

      } while (found && progress);
   }

   /// <summary>
   /// Walks the whole subtree without stopping early, so if several nodes share a value the last
   /// one visited wins; returnValue is left unchanged when nothing matches, which is why callers
   /// start it at null.
   /// </summary>
   private void getNodeByID(ASTreeViewNode parentNode, string parent, ref ASTreeViewNode returnValue)
   {
      foreach (ASTreeViewNode node in parentNode.ChildNodes)
      {
         if (node.NodeValue.Trim() == parent.Trim())
         {
            returnValue = node;
         }

         getNodeByID(node, parent, ref returnValue);
      }
   }

   protected void Page_Init(object sender, EventArgs e)
   {
      if (this.IsPostBack) return;


      DataTable pages = ZAdmin.Pages.GetPages();

      populateTreeView(pages);


      pages.Columns.Add("classbyindex");

      bool urlFriendly = false;
      // When friendly_url is true, page_id is used as the link as it stands; with no row, links
      // are rewritten.
      DataTable urlData = ZAdmin.Configuration.GetConfigurationValue("friendly_url");
      if (urlData.Rows.Count > 0)
      {
         urlFriendly = urlData.Rows[0]["value"].ToString().Trim().ToLower() == "true";
      }

      // sets a CSS class per item index
      for (int count = 0; count < pages.Rows.Count; count++)
      {
         // The class starts with the page id: id "12" on the last row, viewed on Pages.aspx with a
         // first query value of "12", gives "12 selected last".
         string classString = pages.Rows[count]["page_id"].ToString().Trim();
         string pageID = pages.Rows[count]["page_id"].ToString().Trim();

         string request_qs = string.Empty;
         if (Request.QueryString.Keys.Count > 0)
         {
            // Only the first query-string value is compared, whatever its key.
            request_qs = Request.QueryString[0] != null ? Request.QueryString[0] : string.Empty;
         }

         if (pageID == request_qs && Misc.GetCurrentPageName().ToLower() == "pages.aspx")
         {
            classString += " selected";
         }

         // No "first" marker is added here; the Home item carries it.
         if (count == pages.Rows.Count - 1)
         {
            classString += " last";
         }

         pages.Rows[count]["classbyindex"] = classString;

         if (!urlFriendly)
         {
            pages.Rows[count]["page_id"] = "Pages.aspx?pageid=" + pageID;
         }
      }

      // getPageByID reads this table while the menu is built below.
      this.ViewState["pages"] = pages;


      string HTML = string.Empty;
      // Home is marked selected only when the request has no query string at all.
      if (Request.QueryString.Count == 0)
      {
         HTML = "   <li class=\"selected first\"><a href=\"Default.aspx\">Home</a></li>";
      }
      else
      {
         HTML = "   <li class=\"first\"><a href=\"Default.aspx\">Home</a></li>";
      }

      StringBuilder menu = new StringBuilder();
      menu.AppendLine(HTML);

      createULMenus(ref menu, urlFriendly);

      this.MainMenu.Text = menu.ToString();
   }

   private void createULMenus(ref StringBuilder menusBuilder, bool urlFriendly)
   {
      foreach (ASTreeViewNode mainMenuNode in MenuControl.RootNode.ChildNodes)
      {
         string cURLID = mainMenuNode.NodeValue;
         if (!urlFriendly)
         {
            cURLID = "Pages.aspx?pageid=" + cURLID;
         }

         // A node whose row is not found is skipped together with its whole subtree.
         DataRow topNodeData = getPageByID(cURLID);
         if (topNodeData != null)
         {
            string menuHTML = @"   <li class=""{3}"">
      <a href=""{0}""{2}>{1}</a>";

            // With clicking disabled the link is "#" with an onclick that returns false, and a
            // redirect never replaces "#".
            bool enableTopNavLinks = topNodeData["enable_click"].NullToTrueValue();
            string TOPURL = enableTopNavLinks ? topNodeData["page_id"].ToString().Trim() : "#";
            string TOPOnclick = enableTopNavLinks ? "" : " onclick='return false;'";
            string TOPTitle = topNodeData["title"].ToString().Trim().HtmlEncode();
            string TOPClass = topNodeData["classbyindex"].ToString().Trim();
            bool hasChildren = mainMenuNode.ChildNodes.Count > 0;

            if (hasChildren)
            {
               TOPClass += " haschildren";
            }

            // Redirects
            bool enableRedirect = topNodeData["enable_redirect"].NullToFalseValue();
            string redirectURL = topNodeData["redirect_url"].ToString().Trim();

            if (redirectURL.Length > 0)
            {
               if (enableRedirect)
               {
                  if(TOPURL != "#")
                     TOPURL = redirectURL;
               }
            }

            // The placeholders are URL, encoded title, onclick and class; only the title is
            // HTML-encoded.
            menusBuilder.AppendLine(string.Format(menuHTML, TOPURL, TOPTitle, TOPOnclick, TOPClass));

            if (hasChildren)
            {
               menusBuilder.AppendLine("      <ul>");
               processChildMenus(mainMenuNode, ref menusBuilder, 3, urlFriendly);
               menusBuilder.AppendLine("      </ul>");

               menusBuilder.AppendLine("   </li>");
            }
            else
            {
               menusBuilder.AppendLine("   </li>");
            }

         }
      }

   }

   private void processChildMenus(ASTreeViewNode node, ref StringBuilder menusBuilder, int indentLevel, bool urlFriendly)
   {
      // Three spaces per level, and each recursion adds two levels: level 3 gives 9 spaces and
      // level 5 gives 15.
      string indent = new string(' ', (indentLevel * 3));
      string extraIndent = new string(' ', ((indentLevel + 1) * 3));
      
      foreach (ASTreeViewNode childNode in node.ChildNodes)
      {
         string cURLID = childNode.NodeValue;
         if (!urlFriendly)
         {
            cURLID = "Pages.aspx?pageid=" + cURLID;
         }

         DataRow childNodeData = this.getPageByID(cURLID);
         if (childNodeData != null)
         {

            string menuHTML = indent + @"<li class=""submenu{3}"">
" + extraIndent + @"<a href=""{0}""{2}>{1}</a>";

            bool enableChildrenNavLinks = childNodeData["enable_click"].NullToTrueValue();
            string CHILDURL = enableChildrenNavLinks ? childNodeData["page_id"].ToString().Trim() : "#";
            string CHILDOnclick = enableChildrenNavLinks ? "" : " onclick='return false;'";
            string CHILDTitle = childNodeData["title"].ToString().Trim().HtmlEncode();
            string CHILDClass = childNodeData["classbyindex"].ToString().Trim();
            bool hasChildren = childNode.ChildNodes.Count > 0;

            if (hasChildren)
            {
               CHILDClass += " haschildren";
            }

            // Redirects
            bool enableRedirect = childNodeData["enable_redirect"].NullToFalseValue();
            string redirectURL = childNodeData["redirect_url"].ToString().Trim();

            if (redirectURL.Length > 0)
            {
               if (enableRedirect)
               {
                  if (CHILDURL != "#")
                     CHILDURL = redirectURL;
               }
            }
            
            // The leading space yields class values such as "submenu 12 haschildren".
            string menuLine = string.Format(menuHTML, CHILDURL, CHILDTitle, CHILDOnclick, " " + CHILDClass);
            menusBuilder.AppendLine(menuLine);

            if (hasChildren)
            {
               menusBuilder.AppendLine(extraIndent + "<ul>");
               processChildMenus(childNode, ref menusBuilder, indentLevel + 2, urlFriendly);
               menusBuilder.AppendLine(extraIndent + "</ul>");
            }

            menusBuilder.AppendLine(indent + "</li>");
         }
      }
   }

   /// <summary>
   /// Linear scan over the stored table; the first row whose trimmed page_id equals the trimmed
   /// value is returned, otherwise null.
   /// </summary>
   private DataRow getPageByID(string value)
   {
      DataTable pages = this.ViewState["pages"] as DataTable;

      foreach (DataRow row in pages.Rows)
      {
         if (row["page_id"].ToString().Trim() == value.Trim())
         {
            return row;
         }
      }

      return null;
   }
}
