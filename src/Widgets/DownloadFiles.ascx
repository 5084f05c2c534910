<%@ Control Language="C#" AutoEventWireup="true" CodeFile="DownloadFiles.ascx.cs" Inherits="widgets_DownloadFiles" %>
<asp:PlaceHolder ID="phFiles" runat="server">
<asp:Repeater ID="repdlFiles" runat="server" OnItemCommand="repdlFiles_ItemCommand" OnItemDataBound="repdlFiles_ItemDataBound">
   <HeaderTemplate>
<table class="download-files">
   <asp:PlaceHolder runat="server" Visible="<%# RenderHeader %>">
   <tr>
      <th style="width:<%# getWidth() %>"><asp:LinkButton runat="server" CommandName="sort" CommandArgument="filename" Text="Name" /></th>
      <asp:PlaceHolder runat="server" Visible="<%# RenderFileType %>"><th><asp:LinkButton runat="server" CommandName="sort" CommandArgument="filetype" Text="Type" /></th></asp:PlaceHolder>
      <asp:PlaceHolder runat="server" Visible="<%# RenderFileSize %>"><th><asp:LinkButton runat="server" CommandName="sort" CommandArgument="filesize" Text="Size" /></th></asp:PlaceHolder>
      <asp:PlaceHolder runat="server" Visible="<%# RenderFileDate %>"><th><asp:LinkButton runat="server" CommandName="sort" CommandArgument="filedate" Text="Date" /></th></asp:PlaceHolder>
   </tr>
   </asp:PlaceHolder>
   </HeaderTemplate>
   <ItemTemplate>
   <tr>
      <td style="width:<%# getWidth() %>">
         <asp:PlaceHolder runat="server" Visible="<%# RenderFileIcon %>"><img src="images/icons/<%# Eval("icon") %>" alt="" /></asp:PlaceHolder>
         <a href="<%# Eval("download_path") %>"><%# Server.HtmlEncode(Eval("filename").ToString()) %></a>
      </td>
      <asp:PlaceHolder runat="server" Visible="<%# RenderFileType %>"><td><%# Eval("filetype") %></td></asp:PlaceHolder>
      <asp:PlaceHolder runat="server" Visible="<%# RenderFileSize %>"><td><%# Eval("filesize") %></td></asp:PlaceHolder>
      <asp:PlaceHolder runat="server" Visible="<%# RenderFileDate %>"><td><%# Eval("filedate") %></td></asp:PlaceHolder>
   </tr>
   </ItemTemplate>
   <FooterTemplate>
</table>
   </FooterTemplate>
</asp:Repeater>
</asp:PlaceHolder>
