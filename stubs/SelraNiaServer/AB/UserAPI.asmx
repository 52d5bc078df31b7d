<%-- Stands in for the SelraNia server's UserAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.UserAPI, SelraNiaServer" %>
