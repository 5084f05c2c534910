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
      // This reads the table that Pages shares in the session, whose page_id column already holds
      // each page's link, so it is bound as it is.
      if (this.Session["Pages"] == null) { return; }

      DataTable pages = (DataTable)this.Session["Pages"];

      this.repPages.DataSource = pages;
      this.repPages.DataBind();
   }
}
