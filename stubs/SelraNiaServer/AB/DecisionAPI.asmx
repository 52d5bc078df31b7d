<%-- Stands in for the SelraNia server's DecisionAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.DecisionAPI, SelraNiaServer" %>
