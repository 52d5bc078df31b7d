<%-- Stands in for the SelraNia server's FolderAPI.asmx (see ../README.md). --%>
<%@ WebService Language="C#" Class="SelraNia.Server.Services.FolderAPI, SelraNiaServer" %>
