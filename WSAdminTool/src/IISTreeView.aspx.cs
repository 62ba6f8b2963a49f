using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WSAdminTool 
{
	using Microsoft.IXTAVIO.Samples.WebServices.WSAdmin;

	/// <summary>
	///	This Class is a TreeView control that represents the
	/// IIS Virtual Directory HTree on the left frame.
	/// It lets the user browse the various HTTP Virtual Directories
	/// In order to select the Virtual Directory, which contains the
	/// Web Services to be administered. 
	/// </summary>
	public class IISTreeView : System.Web.UI.Page
	{
		//Instance of Custom ServicesList Class
		private ServicesList wsList;
		protected Microsoft.Web.UI.WebControls.TreeView IISVDirTree;
		//DataSet
		private DataSet ds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			wsList = new ServicesList();
			ds = wsList.GetServices("localhost");
			IISVDirTree.AutoPostBack=false;
			IISVDirTree.ExpandLevel=2;
			PopulateTreeView();
		}
		/// <summary>
		/// This method populates the Heirarchy with the Web Sites, 
		/// child Virtual Directories and its children
		/// </summary>
		private void PopulateTreeView ()
		{
			//Remove the earlier contents of the TreeView and Populate with the new Values
			IISVDirTree.Nodes.Clear();
			Microsoft.Web.UI.WebControls.TreeNode rootNode = new Microsoft.Web.UI.WebControls.TreeNode();
			
			//Root Node of the Heirarchy is created
			rootNode.Text = "MSDN Sample Web Services Admin Tool";
			IISVDirTree.Nodes.Add(rootNode);

			//Create a Site Node
			Microsoft.Web.UI.WebControls.TreeNode siteNode = new Microsoft.Web.UI.WebControls.TreeNode();
			siteNode.Text= Environment.MachineName;
			rootNode.Nodes.Add(siteNode);

			//Populates the Virtual Directory nodes under each Web Site
			foreach (DataRow siteRow in ds.Tables["WebSites"].Rows)
			{
				//The Child Node is the Virtual Directory under the Sites
				Microsoft.Web.UI.WebControls.TreeNode virtualDirNode = new Microsoft.Web.UI.WebControls.TreeNode();
				
				virtualDirNode.Text = siteRow["name"].ToString ();	
				siteNode.Nodes.Add (virtualDirNode);
				
				DataRow [] childVDirRows = siteRow.GetChildRows("website_vdir");

				//This Populates the child directories. Initially  level 1 directories are populated
				foreach (DataRow childVDirRow in childVDirRows)
				{
					//If VirtualDirectory Name happens to be Root, then make sure that, the root node
					//has target set to the grid display frame and NavigateUrl is set to
					//WebServicesList.aspx to show the Services contained in the Root Virtual Directory
					//and also sets the Querystring path of the VirtualDirPath so that this path can be used
					//while displaying contents in this way (via Query strings), it will be modularised across
					//the pages
					if ( ((string)childVDirRow["name"]) == "root" )
					{
						//This sets the Target for the Node to be the right frame
						virtualDirNode.Target="gridForm";
							
						//This Sets the VDirPath Query String Variable for the node
						string vDirPath = (string) childVDirRow["vDirPath"];
						virtualDirNode.NavigateUrl = "WebServicesList.aspx?vDirpath=" + vDirPath + "&root=" + virtualDirNode.Text;
					}
					else
					{
						//Level1 Virtual Directories are the ones which have parentId = 0
						if ( (int) childVDirRow["parentId"] == 0)
							CreateNode (virtualDirNode, childVDirRow, virtualDirNode.Text);
					}
				}
			}
		}

		///	<summary>
		///	Create the Treeview dynamic structure to show the recursive Virtual
		///	Directory structure
		///	</summary>
		///	<param name="node">The Node under which the Virtual Directory needs to be created</param>
		///	<param name="row">The DataRow that holds information about the Virtual Directory</param>
		///	<param name="siteName">The Name of the site to which the Virtual Directory belongs so that this
		///	information can be included in the Query String and sent across on a hypelink click</param>
		private void CreateNode (Microsoft.Web.UI.WebControls.TreeNode node, DataRow row, string siteName)
		{
			//Creat the Virtual Directory node
			Microsoft.Web.UI.WebControls.TreeNode childNode = new Microsoft.Web.UI.WebControls.TreeNode();
			childNode.Text = row["name"].ToString ();
			

			//Set the Target and NavigateUrl to the WebServicesList.aspx, so that the Web Services contained in the
			//Virtual Directory can be displayed, on Clicking
			childNode.Target="gridForm";
			string vDirPath = (string) row["vDirPath"];
			childNode.NavigateUrl = "WebServicesList.aspx?vDirpath=" + vDirPath + "&root=" + siteName;
			
			node.Nodes.Add (childNode);

			//Gets the child rows and Call the CreateNode procedure, recursively
			DataRow [] childrows = row.GetChildRows ("vdir_vdir");
			foreach (DataRow rw in childrows)
			{
				CreateNode (childNode, rw, siteName);
			}
		}
		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
