<%@ Application Language="C#" Inherits="Net_app_test.Global" %>
