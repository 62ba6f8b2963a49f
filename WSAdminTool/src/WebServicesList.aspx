<%@ Page Language="c#" AutoEventWireup="false" Inherits="WSAdminTool.WebServicesList" %>
<html>
	<head>
		<title>WebServicesList</title>
	</head>
	<body>
		<form id="WebServicesList" method="post" runat="server">
			<p><asp:Label id="path" runat="server"></asp:Label></p>
			<p><asp:Label id="errorMsg" runat="server" ForeColor="Red"></asp:Label></p>
			<asp:DataGrid id="WebServicesGrid" runat="server" AutoGenerateColumns="False">
				<Columns>
					<asp:BoundColumn DataField="name" HeaderText="Web Service"></asp:BoundColumn>
					<asp:BoundColumn DataField="status" HeaderText="Status"></asp:BoundColumn>
					<asp:TemplateColumn HeaderText="Change Status">
						<ItemTemplate>
							<asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox>
						</ItemTemplate>
					</asp:TemplateColumn>
				</Columns>
			</asp:DataGrid>
			<p><asp:Button id="Update" runat="server" Text="Update"></asp:Button></p>
		</form>
	</body>
</html>
