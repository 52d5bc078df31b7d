<%-- Stands in for the SelraNia server's DocAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.DocAPI, SelraNiaServer" %>
