<%-- Stands in for the SelraNia server's TaskAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.TaskAPI, SelraNiaServer" %>
