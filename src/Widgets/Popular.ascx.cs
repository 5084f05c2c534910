/*
 * On first load, fetches popular articles, asking for 10, and tags each row with a CSS class
 * string before binding it to the repeater.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZAdmin;
using System.Data;
using System.Web.UI.HtmlControls;

public partial class widgets_Popular : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //we are using viewstate for this page
        if (IsPostBack)
        {
            return;
        }

        bindData();
    }

    private void bindData()
    {
        DataTable arts = Articles.GetPopularArticles(10);

        arts.Columns.Add("classbyindex");

        for (int i = 0; i < arts.Rows.Count; i++)
        {
            string articleID = arts.Rows[i]["ID"].ToString().Trim();
            string columnID = arts.Rows[i]["column_id"].ToString().Trim();
            // For example, the third row with ID 42 in column 7 gets "3 aid42 cid7".
            string classString = (i + 1).ToString() + " aid" + articleID + " cid" + columnID;

            // "last" is tested before "first", so a one-row list is tagged only "last".
            if (i == arts.Rows.Count - 1)
            {
                classString += " last";
            }
            else if (i == 0)
            {
                classString += " first";
            }
            arts.Rows[i]["classbyindex"] = classString;
        }

        repPopular.DataSource = arts;
        repPopular.DataBind();
    }
}
