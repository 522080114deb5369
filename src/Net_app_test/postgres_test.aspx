<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="postgres_test.aspx.cs" Inherits="Net_app_test.postgres_test" %>
<form id="form1" runat="server"></form>
