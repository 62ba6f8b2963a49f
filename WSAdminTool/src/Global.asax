<%@ Application Inherits="WSAdminTool.Global" %>
