using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZAdmin;

public partial class widgets_Pages_Footer : System.Web.UI.UserControl
{
   protected void Page_Load(object sender, EventArgs e)
   {
      // This reads a table that is shared in the session. The prefix added below is written into
      // that table, so every later load adds it again.
      if (this.Session["Pages"] == null) { return; }

      DataTable pages = (DataTable)this.Session["Pages"];

      bool urlFriendly = false;
      DataTable urlData = ZAdmin.Configuration.GetConfigurationValue("friendly_url");
      if (urlData.Rows.Count > 0)
      {
         urlFriendly = urlData.Rows[0]["value"].ToString().Trim().ToLower() == "true";
      }

      if (!urlFriendly)
      {
         for (int count = 0; count < pages.Rows.Count; count++)
         {
            string compare_next = pages.Rows[count]["page_id"].ToString().Trim();

            // Here "Pages.aspx?" is followed directly by the raw id, with no "pageid=" key.
            pages.Rows[count]["page_id"] = "Pages.aspx?" + compare_next;
         }

      }

      this.repPages.DataSource = pages;
      this.repPages.DataBind();
   }
}
