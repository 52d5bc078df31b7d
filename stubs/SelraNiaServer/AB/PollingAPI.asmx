<%-- Stands in for the SelraNia server's PollingAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.PollingAPI, SelraNiaServer" %>
