<%@ Control Language="C#" AutoEventWireup="true" CodeFile="XmlContent.ascx.cs" Inherits="widgets_XmlContent" %>
<div class="xml-content">
<asp:Literal ID="litContent" runat="server" />
</div>
