<%-- Stands in for the SelraNia server's UpdateAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.UpdateAPI, SelraNiaServer" %>
