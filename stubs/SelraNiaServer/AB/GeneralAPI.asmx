<%-- Stands in for the SelraNia server's GeneralAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.GeneralAPI, SelraNiaServer" %>
