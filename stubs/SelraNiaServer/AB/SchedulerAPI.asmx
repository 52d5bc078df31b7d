<%-- Stands in for the SelraNia server's SchedulerAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.SchedulerAPI, SelraNiaServer" %>
