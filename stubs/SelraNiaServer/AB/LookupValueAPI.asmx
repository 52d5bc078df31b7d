<%-- Stands in for the SelraNia server's LookupValueAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.LookupValueAPI, SelraNiaServer" %>
