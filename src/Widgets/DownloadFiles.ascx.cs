/*
 * Lists the files of a configured download folder in a sortable repeater. bindData looks up the
 * folder, allowed extensions and render flags by PointerName, keeps them in ViewState-backed
 * properties, and reads the directory. It then orders the FileInfo list with CompareFileInfo
 * according to SortOrder, filters by extension and binds rows of display strings. Page_Load binds
 * on the first request; a sort command changes SortOrder and binds again, and ItemDataBound marks
 * the active sort link.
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
using System.IO;
using System.Linq;
using MethodExtensions;
using System.Data.SqlClient;
using System.Collections.Generic;

public partial class widgets_DownloadFiles : System.Web.UI.UserControl
{
   /// <summary>
   /// bindData uses this name to look up the download entry, on the first request and again on each
   /// sort.
   /// </summary>
   public string PointerName
   {
      get
      {
         if (this.ViewState["pointer_name"] != null)
         {
            return this.ViewState["pointer_name"].ToString();
         }
         return string.Empty;
      }
      set
      {
         this.ViewState["pointer_name"] = value;
      }
   }

   protected string FolderPath
   {
      get
      {
         if (this.ViewState["folder_path"] != null)
         {
            return this.ViewState["folder_path"].ToString().Trim();
         }
         return string.Empty;
      }
      set
      {
         this.ViewState["folder_path"] = value;
      }
   }

   protected string AllowedExtensions
   {
      get
      {
         if (this.ViewState["allowed_extensions"] != null)
         {
            return this.ViewState["allowed_extensions"].ToString().Trim();
         }
         return string.Empty;
      }
      set
      {
         this.ViewState["allowed_extensions"] = value;
      }
   }

   /// <summary>
   /// Holds "field direction" separated by one space; the comparer, the sort handler and
   /// setLinkButtonClass all read index 1, so the value must contain both words.
   /// </summary>
   protected string SortOrder
   {
      get
      {
         if (this.ViewState["sort_order"] != null)
         {
            return this.ViewState["sort_order"].ToString();
         }
         return "filename asc";
      }
      set
      {
         this.ViewState["sort_order"] = value;
      }
   }

   /// <summary>
   /// Uses binary units with thresholds at 1024^n and rounds to two decimals in the current
   /// culture: 1023 gives "1023 Bytes", 1536 gives "1.5 KB", 5242880 gives "5 MB".
   /// </summary>
   protected string ToFileSize(Int64 source)
   {
      double src = Convert.ToDouble(source);

      if (src >= Math.Pow(1024, 3))
      {
         return Math.Round((src / Math.Pow(1024, 3)), 2).ToString() + " GB";
      }
      else
         if (src >= Math.Pow(1024, 2))
         {
            return Math.Round((src / Math.Pow(1024, 2)), 2).ToString() + " MB";
         }
         else
            if (src >= 1024)
            {
               return Math.Round((src / (1024)), 2).ToString() + " KB";
            }
            else
            {
               return src.ToString() + " Bytes";
            }
   }

   /// <summary>
   /// SortOrder is parsed again on every comparison; descending order is made by swapping the
   /// operands.
   /// </summary>
   private int CompareFileInfo(FileInfo file1, FileInfo file2)
   {
      string[] srt = this.SortOrder.ToLower().Split(' ');
      string field = srt[0].Trim();
      string order = srt[1].Trim();

      switch (field)
      {
         case "filename":
            // Within one folder, comparing full paths orders files the same way as comparing
            // names; the comparison is culture-sensitive.
            if (order == "asc")
               return file1.FullName.CompareTo(file2.FullName);
            else
               return file2.FullName.CompareTo(file1.FullName);

         case "filetype":
            if (order == "asc")
               return file1.Extension.CompareTo(file2.Extension);
            else
               return file2.Extension.CompareTo(file1.Extension);

         case "filesize":
            if (order == "asc")
               return file1.Length.CompareTo(file2.Length);
            else
               return file2.Length.CompareTo(file1.Length);

         case "filedate":
            // The later of creation and last-write time is used, the same date the list displays.
            DateTime f1_date = file1.CreationTime > file1.LastWriteTime ? file1.CreationTime : file1.LastWriteTime;
            DateTime f2_date = file2.CreationTime > file2.LastWriteTime ? file2.CreationTime : file2.LastWriteTime;

            if (order == "asc")
               return f1_date.CompareTo(f2_date);
            else
               return f2_date.CompareTo(f1_date);

      }

      // An unrecognized field falls back to ordering by path.
      if (order == "asc")
         return file1.FullName.CompareTo(file2.FullName);
      else
         return file2.FullName.CompareTo(file1.FullName);
   }

   private void bindData()
   {
      // Expects at least one row for the pointer.
      DataTable pointer = ZAdmin.DownloadPaths.GetDownloadPath(this.PointerName);
      this.FolderPath = pointer.Rows[0]["location"].ToString().Trim();
      this.AllowedExtensions = pointer.Rows[0]["extensions"].ToString().Trim();

      // The flags are kept in ViewState so they are still set on the postbacks that sorting
      // causes.
      this.RenderHeader = pointer.Rows[0]["render_header"].NullToFalseValue();
      this.RenderFileType = pointer.Rows[0]["render_type"].NullToFalseValue();
      this.RenderFileSize = pointer.Rows[0]["render_size"].NullToFalseValue();
      this.RenderFileDate = pointer.Rows[0]["render_date"].NullToFalseValue();
      this.RenderFileIcon = pointer.Rows[0]["render_icon"].NullToFalseValue();
      
      // " PDF; doc;" becomes ["pdf","doc"]; entries are matched against the extension without its
      // dot, so "pdf" matches but ".pdf" does not, and an empty list shows every file.
      string[] allowedExt = this.AllowedExtensions.Replace(" ", "").ToLower().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      // Hidden until binding succeeds; any exception in the block below is swallowed, leaving the
      // list hidden.
      phFiles.Visible = false;

      try
      {
         string fPath = FolderPath.Trim();

         // The folder is treated as app-relative: "files/docs" becomes "~/files/docs" before
         // mapping.
         if (!fPath.StartsWith("~/"))
         {
            fPath = "~/" + fPath;
         }
         fPath = Server.MapPath(fPath);

         // Only files directly in the folder are listed, not those in subfolders.
         string[] files = Directory.GetFiles(fPath);

         DataTable dataSource = new DataTable();
         dataSource.Columns.Add(new DataColumn("filename"));
         dataSource.Columns.Add(new DataColumn("filesize"));
         dataSource.Columns.Add(new DataColumn("filetype"));
         dataSource.Columns.Add(new DataColumn("filedate"));
         dataSource.Columns.Add(new DataColumn("download_path"));
         dataSource.Columns.Add(new DataColumn("icon"));

         List<FileInfo> collection = new List<FileInfo>();
         foreach (string file in files)
         {
            FileInfo fInfo = new FileInfo(file);
            collection.Add(fInfo);
         }

         // Sorting happens before filtering, so the displayed rows keep the chosen order.
         collection.Sort(CompareFileInfo);

         foreach (FileInfo fInfo in collection)
         {
            // Pull out the information from this file
            string f_FileName = Path.GetFileName(fInfo.ToString());
            // FileInfo.ToString returns the path it was built from, here the full path from
            // GetFiles.
            string f_FileType = Path.GetExtension(fInfo.ToString());
            if (f_FileType.StartsWith("."))
            {
               f_FileType = f_FileType.Remove(0, 1);
            }
            Int64 f_Size = fInfo.Length;
            DateTime f_CreationTime = fInfo.CreationTime;
            DateTime f_LastWriteTime = fInfo.LastWriteTime;
            DateTime f_Date = f_CreationTime > f_LastWriteTime ? f_CreationTime : f_LastWriteTime;

            // The link uses the configured folder text, not the mapped disk path: "files/docs" and
            // "report.pdf" give "files/docs/report.pdf".
            string rPath = FolderPath;
            if (!rPath.EndsWith("/"))
            {
               rPath += "/";
            }

            string image = "file.png";

            // An icon named after the extension is used if it exists under ~/images/icons;
            // otherwise file.png is used. The extension keeps its case from disk.
            if (File.Exists(Server.MapPath("~/images/icons/" + f_FileType + ".png")))
            {
               image = f_FileType + ".png";
            }

            // if there are allowed extensions to show, filter those that are not allowed
            if (allowedExt.Length == 0 || allowedExt.Contains(f_FileType.ToLower()))
            {
               DataRow newRow = dataSource.NewRow();
               newRow["filename"] = f_FileName;
               newRow["filesize"] = this.ToFileSize(f_Size);
               newRow["filetype"] = f_FileType;
               newRow["filedate"] = f_Date.ToShortDateString();
               newRow["download_path"] = rPath + f_FileName;
               newRow["icon"] = image;

               dataSource.Rows.Add(newRow);
            }
         }


         this.repdlFiles.DataSource = dataSource;
         this.repdlFiles.DataBind();

         // Shown only when at least one file passed the extension filter.
         phFiles.Visible = dataSource.Rows.Count > 0;
      }
      catch
      {
      }

   }

   /// <summary>
   /// Adds 10 points to 70% for each hidden type, date or size column: hiding only size gives 80%,
   /// and hiding all three gives 100%. Icon and header do not count.
   /// </summary>
   protected string getWidth()
   {
      int counter, percentage = 0;

      counter = 0;
      if (!this.RenderFileType) counter++;
      if (!this.RenderFileDate) counter++;
      if (!this.RenderFileSize) counter++;

      percentage = 70;
      if (counter == 1) percentage = 80;
      if (counter == 2) percentage = 90;
      if (counter == 3) percentage = 100;

      return percentage.ToString() + "%";
   }



   public bool RenderFileType
   {
      get
      {
         // Each render flag defaults to true until bindData stores a value.
         if (this.ViewState["render_filetype"] != null)
         {
            return (bool)this.ViewState["render_filetype"];
         }
         return true;
      }

      set
      {
         this.ViewState["render_filetype"] = value;
      }
   }

   public bool RenderFileSize
   {
      get
      {
         if (this.ViewState["render_filesize"] != null)
         {
            return (bool)this.ViewState["render_filesize"];
         }
         return true;
      }

      set
      {
         this.ViewState["render_filesize"] = value;
      }
   }

   public bool RenderFileDate
   {
      get
      {
         if (this.ViewState["render_filedate"] != null)
         {
            return (bool)this.ViewState["render_filedate"];
         }
         return true;
      }

      set
      {
         this.ViewState["render_filedate"] = value;
      }
   }

   public bool RenderFileIcon
   {
      get
      {
         if (this.ViewState["render_fileicon"] != null)
         {
            return (bool)this.ViewState["render_fileicon"];
         }
         return true;
      }

      set
      {
         this.ViewState["render_fileicon"] = value;
      }
   }

   public bool RenderHeader
   {
      get
      {
         if (this.ViewState["render_header"] != null)
         {
            return (bool)this.ViewState["render_header"];
         }
         return true;
      }

      set
      {
         this.ViewState["render_header"] = value;
      }
   }



   protected void Page_Load(object sender, EventArgs e)
   {
      // Postbacks do not rebind here; only a sort command reloads the list.
      if (this.IsPostBack)
      {
         return;
      }

      this.bindData();
   }

   /// <summary>
   /// Clicking the current field flips its direction, and a new field starts ascending: from
   /// "filename asc", clicking filesize gives "filesize asc", and clicking it again gives "filesize
   /// desc".
   /// </summary>
   protected void repdlFiles_ItemCommand(object source, RepeaterCommandEventArgs e)
   {
      if (e.CommandName == "sort")
      {
         string cType = e.CommandArgument.ToString().Trim().ToLower();
         string[] cSort = this.SortOrder.ToLower().Split(' ');
         string nType = "asc";
         if (cSort[0] == cType)
         {
            if (cSort[1] == "asc")
            {
               nType = "desc";
            }
            else
            {
               nType = "asc";
            }
         }

         this.SortOrder = cType + " " + nType;
         this.bindData();
      }
   }

   /// <summary>
   /// Searches recursively for LinkButtons; the one whose argument matches the sort field gets
   /// "selected asc" or "selected desc", and the others keep their class.
   /// </summary>
   private void setLinkButtonClass(Control ctrl)
   {
      if (ctrl is LinkButton)
      {
         LinkButton lButton = ctrl as LinkButton;
         string cType = lButton.CommandArgument.Trim().ToLower();
         string[] cSort = this.SortOrder.ToLower().Trim().Split(' ');

         if (cSort[0] == cType)
         {
            lButton.CssClass = "selected " + cSort[1];
         }

         return;
      }
      else
      {
         foreach (Control c in ctrl.Controls)
         {
            this.setLinkButtonClass(c);
         }
      }

   }

   protected void repdlFiles_ItemDataBound(object sender, RepeaterItemEventArgs e)
   {
      // Every bound item triggers a scan of all the repeater's items so far, so links are checked
      // repeatedly with the same result.
      foreach (Control c in repdlFiles.Controls)
      {
         this.setLinkButtonClass(c);
      }
   }
}
