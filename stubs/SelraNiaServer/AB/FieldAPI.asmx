<%-- Stands in for the SelraNia server's FieldAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.FieldAPI, SelraNiaServer" %>
