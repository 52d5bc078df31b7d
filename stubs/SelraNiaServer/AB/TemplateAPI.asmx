<%-- Stands in for the SelraNia server's TemplateAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.TemplateAPI, SelraNiaServer" %>
