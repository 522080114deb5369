<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sql_test.aspx.cs" Inherits="Net_app_test.sql_test" %>
<form id="form1" runat="server"></form>
