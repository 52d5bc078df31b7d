<%-- Stands in for the SelraNia dashboard's DataHandler.ashx (see ../../README.md). --%>
<%@ WebHandler Language="C#" Class="SelraNia.Server.DataHandler, SelraNiaServer" %>
