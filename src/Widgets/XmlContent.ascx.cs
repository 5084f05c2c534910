/*
 * On the first request, looks up the XML content entry named by XmlName and transforms its XML
 * with an XSLT file from App_Data through Utils.XML.TransformXML. The XML comes from a remote URL
 * or from a local App_Data file, and the result is written into litContent.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Utils;
using ZAdmin;
using MethodExtensions;

public partial class widgets_XmlContent : System.Web.UI.UserControl
{
   public string XmlName
   {
      get
      {
         if (this.ViewState["XmlName"] != null)
         {
            return this.ViewState["XmlName"].ToString().Trim();
         }
         return string.Empty;
      }
      set
      {
         this.ViewState["XmlName"] = value;
      }
   }

   protected void Page_Load(object sender, EventArgs e)
   {
      // Nothing is rebuilt on postback, so the literal must keep its text through its own view
      // state.
      if (this.IsPostBack) return;

      if (this.XmlName.Length == 0) return;

      DataTable records = ZAdmin.XmlContent.GetXmlContent(this.XmlName);

      if (records.Rows.Count == 0) return;

      string xmlFile = records.Rows[0]["xmlFile"].ToString().Trim();
      string xslFile = records.Rows[0]["xslFile"].ToString().Trim();
      string xmlUrl = records.Rows[0]["xmlUrl"].ToString().Trim();
      bool isXmlUrl = records.Rows[0]["isXmlUrl"].NullToFalseValue();

      // Stored names get fixed folders and extensions: "news" maps to
      // ~/App_Data/XMLContent/xml/news.xml.
      string xmlPath = this.Server.MapPath("~/App_Data/XMLContent/xml/" + xmlFile + ".xml");
      string xslPath = this.Server.MapPath("~/App_Data/XMLContent/xslt/" + xslFile + ".xslt");
      string xmlText = string.Empty;

      // The flag chooses only the XML source; the stylesheet is always the local file.
      if (isXmlUrl)
      {
         xmlText = Utils.XML.TransformXML(xmlUrl, xslPath);
      }
      else
      {
         xmlText = Utils.XML.TransformXML(xmlPath, xslPath);
      }

      this.litContent.Text = xmlText;
   }
}
