<%@ Control Language="C#" %>
<script runat="server">public string Greeting { get; set; }</script>
<span class="hello"><%= Greeting %></span>
