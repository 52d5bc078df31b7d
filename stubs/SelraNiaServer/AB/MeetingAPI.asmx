<%-- Stands in for the SelraNia server's MeetingAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.MeetingAPI, SelraNiaServer" %>
