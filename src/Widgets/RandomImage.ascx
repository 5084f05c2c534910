<%@ Control Language="C#" AutoEventWireup="true" CodeFile="RandomImage.ascx.cs" Inherits="widgets_RandomImage" %>
<asp:Literal ID="litContent" runat="server" />
