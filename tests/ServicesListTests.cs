/*
 * Tests ServicesList.GetServices against the stub metabase that TestSite writes. The result is
 * expected to be a DataSet with WebSites and VirtualDirs tables. These are joined by the relations
 * website_vdir, from a site to its directories, and vdir_vdir, from a directory to the plain
 * directories under it. The last test expects a plain Exception for a server other than this
 * machine.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.IXTAVIO.Samples.WebServices.WSAdmin;
using Xunit;

namespace WSAdminTool.Tests
{
	public class ServicesListTests
	{
		[Fact]
		public void GetServicesListsTheSitesAndTheirVirtualDirectories()
		{
			using (TestSite site = new TestSite())
			{
				// "localhost" is one of the two server names the stub accepts.
				DataSet ds = new ServicesList().GetServices("localhost");

				DataRow website = ds.Tables["WebSites"].Rows[0];
				Assert.Equal(1, ds.Tables["WebSites"].Rows.Count);
				Assert.Equal("Test Site", website["name"]);
				Assert.Equal(":80:", website["ipPortHostName"]);

				DataRow[] vdirs = website.GetChildRows("website_vdir");
				// ROOT is expected under the name "root". Tool and Scripts follow in metabase
				// order.
				Assert.Equal(new string[] { "root", "Tool", "Scripts" }, Array.ConvertAll(vdirs, r => (string)r["name"]));
				Assert.Equal(0, vdirs[0]["parentId"]);
				// Path='site' is relative, and the stub resolves it against the metabase file's
				// folder.
				Assert.Equal(site.PathOf("site"), vdirs[0]["path"]);
				Assert.Equal("IIS://localhost/W3svc/1/Root", vdirs[0]["vDirPath"]);

				// Tool is a virtual directory, so like root it has parentId 0.
				Assert.Equal(0, vdirs[1]["parentId"]);
				Assert.Equal(site.PathOf("tool"), vdirs[1]["path"]);
				Assert.Equal("IIS://localhost/W3svc/1/Root/Tool", vdirs[1]["vDirPath"]);

				// A plain directory takes its path from its parent's, and hangs under it.
				Assert.Equal(site.PathOf("tool") + "\\Scripts", vdirs[2]["path"]);
				Assert.Equal("IIS://localhost/W3svc/1/Root/Tool/Scripts", vdirs[2]["vDirPath"]);
				Assert.Equal(new DataRow[] { vdirs[2] }, vdirs[1].GetChildRows("vdir_vdir"));
			}
		}

		[Fact]
		public void GetServicesKeepsApartSitesOfSeveralBindings()
		{
			using (TestSite site = new TestSite())
			{
				// &#10; puts a newline into ServerBindings, so the stub returns two values for
				// each site.
				File.WriteAllText(site.PathOf("MetaBase.xml"), "<MBProperty><IIsWebService Location='/LM/W3SVC' />"
					+ "<IIsWebServer Location='/LM/W3SVC/1' ServerComment='One' ServerBindings=':80:&#10;:81:' />"
					+ "<IIsWebVirtualDir Location='/LM/W3SVC/1/ROOT' Path='site' />"
					+ "<IIsWebServer Location='/LM/W3SVC/2' ServerComment='Two' ServerBindings=':82:&#10;:83:' />"
					+ "<IIsWebVirtualDir Location='/LM/W3SVC/2/ROOT' Path='site' /></MBProperty>");

				DataSet ds = new ServicesList().GetServices("localhost");

				// The bindings are expected to be joined with a space.
				Assert.Equal(":80: :81:", ds.Tables["WebSites"].Rows[0]["ipPortHostName"]);
				// Row 1 is site Two's ROOT, so each directory must link to its own site.
				Assert.Equal("Two", ds.Tables["VirtualDirs"].Rows[1].GetParentRow("website_vdir")["name"]);
			}
		}

		[Fact]
		public void GetServicesRejectsAnUnknownServer()
		{
			using (TestSite site = new TestSite())
			{
				// "elsewhere" makes the stub throw a COMException. Assert.Throws wants exactly
				// Exception, so GetServices must throw that type.
				Exception e = Assert.Throws<Exception>(() => new ServicesList().GetServices("elsewhere"));
				Assert.Equal("Incorrect Server Name. Please enter again", e.Message);
			}
		}
	}
}
