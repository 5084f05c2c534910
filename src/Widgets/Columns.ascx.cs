/*
 * On the first request only, loads the columns, adds a classbyindex value to each row that
 * combines its 1-based position, "cid" plus its ID, and a first or last marker, and binds the
 * table to the repeater.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZAdmin;
using Utils;
using MethodExtensions;

public partial class widgets_Columns : System.Web.UI.UserControl
{
   protected void Page_Init(object sender, EventArgs e)
   {
      // Postbacks skip loading, so the repeater's items must come from its own view state.
      if (this.IsPostBack) return;

      DataTable columns = ZAdmin.Columns.GetColumns();


      columns.Columns.Add("classbyindex");
      for (int count = 0; count < columns.Rows.Count; count++)
      {
         string columnIndex = (count + 1).ToString() + " cid" + columns.Rows[count]["ID"].ToString().Trim();

         // Three rows with IDs 7, 9 and 4 give "1 cid7 first", "2 cid9" and "3 cid4 last"; a
         // single row is tested for last before first, so it gets only "last".
         if (count == columns.Rows.Count - 1)
         {
            columnIndex += " last";
         }
         else
            if (count == 0)
            {
               columnIndex += " first";
            }

         columns.Rows[count]["classbyindex"] = columnIndex;
      }

      this.repColumns.DataSource = columns;
      this.repColumns.DataBind();
   }
   protected void Page_Load(object sender, EventArgs e)
   {

   }
}
