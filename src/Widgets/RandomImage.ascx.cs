/*
 * Shows one random image from a configured folder. Setting Name stores it and binds at once:
 * bindData fetches the entry by name and uses getRandomImage to pick a file whose extension is
 * allowed. It then writes an img, wrapped in a link when one is configured, with optional max-size
 * styling, into litContent. Lookup or file failures leave the content empty.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZAdmin;
using System.IO;
using MethodExtensions;

public partial class widgets_RandomImage : System.Web.UI.UserControl
{
   public string Name
   {
      get
      {
         if (this.ViewState["random_image"] != null)
         {
            return this.ViewState["random_image"].ToString();
         }
         return string.Empty;
      }
      set
      {
         this.ViewState["random_image"] = value;
         // Each assignment binds again and so may pick a different image; reading Name from
         // ViewState on a postback does not bind.
         this.bindData();
      }
   }

   private string getRandomImage(string path, string allowedTypes)
   {
      // Types may be written with or without a dot, "jpg;.png", and the check at the inner loop
      // accepts both forms. A repeated type adds a file twice and doubles its chance.
      string[] extensions = allowedTypes.ToLower().Trim().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      List<string> fileList = new List<string>();
      string rPath;

      try
      {
         rPath = Server.MapPath("~" + path.Slash());
         string[] fileCollection = Directory.GetFiles(rPath);

         foreach (string file in fileCollection)
         {
            string ext = Path.GetExtension(file);
            string name = Path.GetFileName(file);

            foreach (string type in extensions)
            {
               if (type.ToLower() == ext.ToLower() || "." + type.ToLower() == ext.ToLower())
               {
                  fileList.Add(name);
               }
            }
         }

         if (fileList.Count == 0)
         {
            return string.Empty;
         }


         // A new Random is created on every call.
         Random rnd = new Random();
         int rnIndex = rnd.Next(fileList.Count);

         string filePath = path.Trim();

         // A leading slash is removed from the configured folder before the file name is appended.
         if (filePath.StartsWith("/"))
         {
            filePath = filePath.Remove(0, 1);
         }

         filePath = filePath.SlashRight();

         return filePath + fileList[rnIndex];
      }
      catch
      {
         return string.Empty;
      }
   }

   protected void bindData()
   {
      string imageName = this.Name;

      DataTable image = ZAdmin.RandomImages.GetRandomImageByName(imageName);

      // Cleared first, so every early return leaves no image.
      this.litContent.Text = string.Empty;

      if (image.Rows.Count == 0) return;

      DataRow row = image.Rows[0];

      string img_types = row["image_types"].ToString().Trim();
      string img_path = row["folder"].ToString().Trim();
      string link = row["link"].ToString().Trim();
      string maxWidth = row["max_width"].ToString().Trim();
      string maxHeight = row["max_height"].ToString().Trim();

      string fImg = this.getRandomImage(img_path, img_types);

      if (fImg.Length == 0) return;

      // "0" means no limit; otherwise the value becomes a CSS declaration, so "300" becomes
      // "max-width:300px;".
      if (maxWidth != "0")
      {
         maxWidth = "max-width:" + maxWidth + "px;";
      }
      if (maxHeight != "0")
      {
         maxHeight = "max-height:" + maxHeight + "px;";
      }

      string linkHTML = @"<span class=""zadmin-randomimage-holder""><a href=""{0}""><img src=""{1}"" alt="""" {2} /></a></span>";
      string staticHTML = @"<span class=""zadmin-randomimage-holder""><img src=""{0}"" alt="""" {1} /></span>";

      string styleProp = string.Empty;
      if (maxWidth != "0")
      {
         styleProp += maxWidth;
      }

      if (maxHeight != "0")
      {
         styleProp += maxHeight;
      }

      // Width 300 and height 0 give style="max-width:300px;"; with both at 0 no style attribute is
      // written.
      if (styleProp.Length > 0)
      {
         styleProp = "style=\"" + styleProp + "\"";
      }

      // A non-empty link wraps the image in an anchor; otherwise the image is written plain.
      if (link.Length > 0)
      {
         this.litContent.Text = string.Format(linkHTML, link, fImg, styleProp);
         return;
      }

      this.litContent.Text = string.Format(staticHTML, fImg, styleProp);
      

   }
}
