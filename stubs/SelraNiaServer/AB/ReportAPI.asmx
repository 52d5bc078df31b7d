<%-- Stands in for the SelraNia server's ReportAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.ReportAPI, SelraNiaServer" %>
