using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

namespace WSAdminTool 
{
	public class Global : System.Web.HttpApplication
	{
 
		/// <summary>
		/// ASP.NET may create several pooled instances, so this runs once per instance; one-time
		/// setup belongs in Application_Start.
		/// </summary>
		public Global()
		{
			InitializeComponent();
		}	
		
		/// <summary>
		/// ASP.NET wires these handlers by name, so renaming one silently stops it being called.
		/// </summary>
		protected void Application_Start(Object sender, EventArgs e)
		{

		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
			
		#region Web Form Designer generated code
		/// <summary>
		/// This call is required by the ASP.NET Web Form Designer.
		/// Do not modify it using the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
	}
}
