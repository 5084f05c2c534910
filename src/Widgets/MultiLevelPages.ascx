<%@ Control Language="C#" AutoEventWireup="true" CodeFile="MultiLevelPages.ascx.cs" Inherits="widgets_MultiLevelPages" %>
<%@ Register TagPrefix="ast" Namespace="Geekees.Common.Controls" Assembly="Geekees.Common.Controls" %>
<ast:ASTreeView ID="MenuControl" runat="server" Visible="false" />
<ul class="multilevel-menu">
<asp:Literal ID="MainMenu" runat="server" />
</ul>
