/*
 * Drives the tool's pages through AspNetHost over a TestSite. The pages read the stub metabase,
 * and each test matches the HTML that comes back with regular expressions. The update test is a
 * GET followed by POSTs: each POST carries the checkbox name and the view state taken from the
 * page before it. That test also reads site/web.config to see what the tool wrote. Status and
 * Checked pick a service's row out of the HTML by its first cell.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Xunit;

namespace WSAdminTool.Tests
{
	public class PageTests
	{
		private const string Root = "vDirpath=IIS://localhost/W3svc/1/Root&root=Test%20Site";

		[Fact]
		public void TreeViewLinksTheSiteAndItsVirtualDirectoriesToTheList()
		{
			using (TestSite site = new TestSite())
			{
				string page = site.StartTool().Run("IISTreeView.aspx", "", null)[1];

				Assert.Contains(Environment.MachineName, page);
				// The & in each link is HTML-encoded, root arrives decoded, and links open in the
				// gridForm frame.
				Assert.Matches("href=\"WebServicesList.aspx\\?vDirpath=IIS://localhost/W3svc/1/Root&amp;root=Test Site\" target=\"gridForm\"[^>]*>Test Site<", page);
				Assert.Matches("href=\"WebServicesList.aspx\\?vDirpath=IIS://localhost/W3svc/1/Root/Tool&amp;root=Test Site\" target=\"gridForm\"[^>]*>Tool<", page);
				Assert.Matches("href=\"WebServicesList.aspx\\?vDirpath=IIS://localhost/W3svc/1/Root/Tool/Scripts&amp;root=Test Site\" target=\"gridForm\"[^>]*>Scripts<", page);
			}
		}

		[Fact]
		public void ListShowsEachServiceWithItsStatus()
		{
			using (TestSite site = new TestSite())
			{
				site.DisableInConfig("b.ASMX");

				// "R%26D%20Site" decodes to "R&D Site", which the page must HTML-encode again.
				string page = site.StartTool().Run("WebServicesList.aspx", "vDirpath=IIS://localhost/W3svc/1/Root&root=R%26D%20Site", null)[1];

				Assert.Contains("<span id=\"path\">R&amp;D Site</span>", page);
				Assert.Equal("Enabled", Status(page, "A.asmx"));
				Assert.Equal("Disabled", Status(page, "B.asmx"));
			}
		}

		[Fact]
		public void UpdateDisablesACheckedServiceAndEnablesItAgain()
		{
			using (TestSite site = new TestSite())
			{
				AspNetHost tool = site.StartTool();
				// This first GET only supplies the view state and the checkbox name for the
				// postback.
				string page = tool.Run("WebServicesList.aspx", Root, null)[1];

				// Checking A's box and posting disables A. The tool must write the list entry, the
				// module registration and the section declaration into web.config.
				page = tool.Run("WebServicesList.aspx", Root, Checked(page, "A.asmx"))[1];
				Assert.Equal("Disabled", Status(page, "A.asmx"));
				Assert.Equal("Enabled", Status(page, "B.asmx"));
				XmlDocument config = new XmlDocument();
				config.Load(site.PathOf("site/web.config"));
				Assert.Equal("A.asmx", config.SelectSingleNode("configuration/system.web/disabledServices/add/@name").Value);
				Assert.Equal("Microsoft.IXTAVIO.Samples.WebServices.WSAdminTool.DisableService, DisableService",
					config.SelectSingleNode("configuration/system.web/httpModules/add[@name='DisabledModule']/@type").Value);
				Assert.Equal("Microsoft.IXTAVIO.Samples.WebServices.WSAdminConfigHandlers.DisabledServicesSectionHandler, WSAdminConfigHandlers",
					config.SelectSingleNode("configuration/configSections/sectionGroup[@name='system.web']/section[@name='disabledServices']/@type").Value);

				// Posting the checked box again turns A back on and leaves no entry in the list.
				page = tool.Run("WebServicesList.aspx", Root, Checked(page, "A.asmx"))[1];
				Assert.Equal("Enabled", Status(page, "A.asmx"));
				config.Load(site.PathOf("site/web.config"));
				Assert.Null(config.SelectSingleNode("configuration/system.web/disabledServices/add"));
			}
		}

		[Fact]
		public void ListSaysWhatItCannotShow()
		{
			using (TestSite site = new TestSite())
			{
				AspNetHost tool = site.StartTool();

				// The stub's Node throws for this path, because the metabase has no such location.
				string page = tool.Run("WebServicesList.aspx", "vDirpath=IIS://localhost/W3svc/1/Root/Elsewhere&root=Test%20Site", null)[1];
				Assert.StartsWith("Choose a directory from the treeview", page);
				Assert.DoesNotContain("id=\"Update\"", page);

				// Tool holds no .asmx, so the page shows a message instead of a grid and Update.
				page = tool.Run("WebServicesList.aspx", "vDirpath=IIS://localhost/W3svc/1/Root/Tool&root=Test%20Site", null)[1];
				Assert.Contains("<span id=\"path\">Test Site/Tool</span>", page);
				Assert.Contains("No Web Services are available in this directory.", page);
				Assert.DoesNotContain("id=\"Update\"", page);

				// A lone unclosed element makes web.config unreadable. A.asmx is still listed, but
				// its state is unknown and its checkbox is disabled.
				File.WriteAllText(site.PathOf("site/web.config"), "<configuration>");
				page = tool.Run("WebServicesList.aspx", Root, null)[1];
				Assert.Contains("ERROR*** Error Loading web.config.", page);
				Assert.Equal("Cannot be determined", Status(page, "A.asmx"));
				Assert.Matches("<td>A.asmx</td><td>[^<]*</td><td>\\s*<span[^>]*><input [^>]*disabled=\"disabled\"", page);
			}
		}

		private static string Status(string page, string service)
		{
			// The cell after the name cell holds the status. The result is "" when the row is
			// missing.
			return Regex.Match(page, "<td>" + service + "</td><td>([^<]*)</td>").Groups[1].Value;
		}

		// The postback of the Update button with the service's checkbox checked.
		private static string Checked(string page, string service)
		{
			// Singleline and the lazy .*? take the first checkbox after the service's cell. "=on"
			// is what a browser posts for a checked box, and Update=Update raises the button's
			// click.
			string form = "Update=Update&" + Regex.Match(page, "<td>" + service + "</td>.*?type=\"checkbox\" name=\"([^\"]*)\"", RegexOptions.Singleline).Groups[1].Value + "=on";
			// The state fields are sent back URL-encoded so that ASP.NET can restore the page and
			// accept the postback.
			foreach (string field in new string[] { "__VIEWSTATE", "__EVENTVALIDATION" })
				form += "&" + field + "=" + HttpUtility.UrlEncode(Regex.Match(page, "name=\"" + field + "\" id=\"" + field + "\" value=\"([^\"]*)\"").Groups[1].Value);
			return form;
		}
	}
}
