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
	/// 	This class is primarily used to display the list of Web Services 
	/// under particular Virtual Directory. 
	/// 	Fills a datagrid and displays all the Web Service names and their status,
	/// and allows to check/uncheck a service to enable/disable it.
	/// Upon click of the Update button the checkbox selections are read, and updated 
	/// by calling the UpdateWebServices method of the custom created ServicesList class
	/// </summary>
	public class WebServicesList : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Button Update;
		protected System.Web.UI.WebControls.Label path;

		string vDirPath;
		protected System.Web.UI.WebControls.DataGrid WebServicesGrid;
		protected System.Web.UI.WebControls.Label errorMsg;


		//String variable to store the Root value passed List Services
		string siteName;

		/// <summary>
		/// 	This events initializes the DataGrid with the list of Web Services
		/// whose ASMX files are available in the specified directory
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{			
			//if the page is a postback, no need to execute the remaining
			if (Page.IsPostBack == true)
			{
				vDirPath = Request.QueryString["vDirPath"];
				if (vDirPath != null && !IsListedVirtualDirectory (vDirPath))
					vDirPath = null;

				//Retrieve the site name
				siteName = Request.QueryString["root"];
				return;
			}

			//Check if the Directory path is available
			vDirPath = Request.QueryString["vDirPath"];
			if (vDirPath != null && !IsListedVirtualDirectory (vDirPath))
				vDirPath = null;
			if (vDirPath != null)
			{
				//Retrieve the site name
				siteName = Request.QueryString["root"];
                
				//custom ServicesList class which enumerates the contents of the directory
				ServicesList wsList = new ServicesList ();
				DataTable dt = null;
				try 
				{
					//Get the list of Web Services in the form of a DataTable
					dt = wsList.GetASMXFilesFromPath (vDirPath);
										
					path.Text = Server.HtmlEncode (siteName + GetRelativePath (vDirPath));
					if (dt != null)
					{
						//Bind the returned DataTable with the Grid
						DataGridBind (dt);
					}
					else 
					{
						//There are no Web Services installed in the Virtual Directory 
						Update.Visible = false;
						errorMsg.Text = "No Web Services are available in this directory. " + 
							"Choose a directory from the treeview on the left to see the specific Web Services installed";
					}
				}
				catch (Exception ex)
				{
					errorMsg.Text = "ERROR*** " + ex.Message;
					Update.Visible = false;
				}

			}
			else
			{
				//No Virtual Directory Specified, so display the appropraite message
				//and hide the Update Button
				Response.Write ("Choose a directory from the treeview on the left to see the specific Web Services installed");
				Update.Visible = false;
				
			}

		}		


		#region Web Form Designer generated code
		
		///	<summary>
		///	This method handles the click of the Update button
		///	Check the rows for Check box selection and enable/disable Web Services
		/// depending upon their current status	
		///	</summary>
		private void Update_Click(object sender, System.EventArgs e)
		{
			//A DataTable object which holds the contents to be sent this object to 
			//determine the mode of the Web Services
			DataTable dt	= null;


			for (int i=0; i < WebServicesGrid.Items.Count; i++)
			{			
				//Get the checkbox from the Cells collection 
				CheckBox chkbox = (CheckBox) WebServicesGrid.Items[i].Cells[2].Controls[1];
				if (chkbox.Checked == true)
				{

					if (dt == null)
					{
						dt = new DataTable ();
						//Design the table with columns for Name of the Web Service
						//and Current status of the Web Service
						dt.Columns.Add ("name", typeof (string));
						dt.Columns.Add ("status", typeof (bool));
					}
					//Create a Row, with the Web Service Name and current status
					//This means, the DataRow will have info such as "Service.asmx", Enabled/Disabled
					DataRow dr		= dt.NewRow ();
					dr["name"]		= WebServicesGrid.Items[i].Cells[0].Text;
					if (WebServicesGrid.Items[i].Cells[1].Text == "Enabled")
						dr["status"]=false; //Make it disabled
					else
						dr["status"]=true; //Make it enabled
					//Add the row to the DataTable
					dt.Rows.Add (dr);		
				}
			}
			
			ServicesList wsList = new ServicesList ();
			
			if (dt != null && vDirPath != null)
			{
				//Call UpdateWebServices function in the custom ServicesList class, with the DataTable
				//and Virtual Directory Path. This function enables and disables the ASMX files
				//creates or deletes ASMX files as required
				try
				{
					wsList.UpdateWebServices (dt, vDirPath);
				}
				catch (Exception ex)
				{
					errorMsg.Text = "ERROR*** " + ex.Message;
				}
								
				//After Updating is done, get a new DataTable for the same directory and 
				//Rebind the Grid, again
				DataTable dt1 = wsList.GetASMXFilesFromPath (vDirPath);
				DataGridBind (dt1);
			}
		}		
		

		/// <summary>
		/// GetRelativePath function returns the part of the path that follows "ROOT".
		/// If the path ends in ROOT/MSDNExamples
		/// then the Relative path is "/MSDNExamples"
		/// </summary>
		/// <param name="vDirPath"> root Virtual Directory</param>
		/// <returns> Relative path from the Root Virtual Directory </returns>
		private string GetRelativePath (string vDirPath)
		{
			string rootString = "ROOT";
			return vDirPath.Substring (vDirPath.ToUpper().IndexOf(rootString) + rootString.Length);
		}

		/// <summary>
		/// Returns true if the path is one of the Virtual Directory paths of the local server
		/// </summary>
		private bool IsListedVirtualDirectory (string vDirPath)
		{
			DataSet ds = new ServicesList ().GetServices ("localhost");
			foreach (DataTable table in ds.Tables)
			{
				if (!table.Columns.Contains ("vDirPath"))
					continue;
				foreach (DataRow row in table.Rows)
				{
					if (String.Compare (row["vDirPath"].ToString (), vDirPath, true) == 0)
						return true;
				}
			}
			return false;
		}

		private void DataGridBind (DataTable table)
		{
			WebServicesGrid.DataSource = table;
			WebServicesGrid.DataBind ();
			
			//Display the error message in the error label area
			if (WebServicesGrid.Items [0].Cells[1].Text != "Enabled" & 
				WebServicesGrid.Items [0].Cells[1].Text !="Disabled")
			{				
				errorMsg.Text = "ERROR*** " + WebServicesGrid.Items [0].Cells[1].Text;
			}

			//Depending upon the results of Web Service modes displayed , enable/disable the
			//CheckBoxes for selection
			for (int i=0; i<WebServicesGrid.Items.Count; i++)
			{
				if (WebServicesGrid.Items [i].Cells[1].Text == "Enabled")
				{
					CheckBox chk = (CheckBox) WebServicesGrid.Items[i].Cells[2].Controls[1];
					chk.Text = "Disable Service";					
				}
				else if (WebServicesGrid.Items [i].Cells[1].Text == "Disabled")
				{
					CheckBox chk = (CheckBox) WebServicesGrid.Items[i].Cells[2].Controls[1];
					chk.Text = "Enable Service";
				}
				else 
				{
					//Display a message, that the service doesn't have a mode specified and disable the 
					//CheckBox Control
					WebServicesGrid.Items[i].Cells[1].Text = "Cannot be determined";
					CheckBox chk = (CheckBox) WebServicesGrid.Items[i].Cells[2].Controls[1];
					chk.Enabled = false;
				}
			}

		}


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
			this.Update.Click += new System.EventHandler(this.Update_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	}
}
