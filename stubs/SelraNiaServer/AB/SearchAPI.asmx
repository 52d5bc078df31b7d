<%-- Stands in for the SelraNia server's SearchAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.SearchAPI, SelraNiaServer" %>
