<%@ Page Language="c#" AutoEventWireup="false" Inherits="WSAdminTool.IISTreeView" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<html>
	<head>
		<title>IISTreeView</title>
	</head>
	<body>
		<form id="IISTreeView" method="post" runat="server">
			<iewc:TreeView id="IISVDirTree" runat="server"></iewc:TreeView>
		</form>
	</body>
</html>
