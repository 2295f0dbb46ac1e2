<%@ Application Codebehind="Global.asax.cs" Inherits="BakalarkaSql.MvcApplication" Language="C#" %>
