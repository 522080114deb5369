<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="mysql_test.aspx.cs" Inherits="Net_app_test.mysql_test" %>
<form id="form1" runat="server"></form>
