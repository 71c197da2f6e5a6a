<%@ Application Inherits="FenlaTro.MvcApplication" Language="C#" %>
