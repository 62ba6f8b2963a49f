/*
 * Checks the module and section handler that switch single .asmx services off. The first test
 * builds a site whose bin/ holds both assemblies, writes a web.config that disables one service,
 * and expects only that service to be refused. The second test feeds the handler XML directly.
 */
using System.IO;
using System.Xml;
using Microsoft.IXTAVIO.Samples.WebServices.WSAdminConfigHandlers;
using Microsoft.IXTAVIO.Samples.WebServices.WSAdminTool;
using Xunit;

namespace WSAdminTool.Tests
{
	public class DisableServiceTests
	{
		[Fact]
		public void ModuleAnswers404ForADisabledServiceWhateverTheCase()
		{
			using (TestSite site = new TestSite())
			{
				Directory.CreateDirectory(site.PathOf("site/bin"));
				// web.config names both types by assembly, so the hosted application must find
				// them in its own bin/.
				foreach (System.Type type in new System.Type[] { typeof(DisableService), typeof(DisabledServicesSectionHandler) })
					File.Copy(type.Assembly.Location, site.PathOf("site/bin/" + Path.GetFileName(type.Assembly.Location)));
				site.DisableInConfig("b.ASMX");
				AspNetHost host = AspNetHost.Start(site.PathOf("site"));

				// The config lists "b.ASMX" and the request asks for "B.asmx", so the match is
				// expected to ignore case.
				Assert.Equal("404", host.Run("B.asmx", "", null)[0]);
				string[] served = host.Run("A.asmx", "", null);
				Assert.Equal("200", served[0]);
				// A.asmx must still run and show its Name web method.
				Assert.Contains("Name", served[1]);
			}
		}

		[Fact]
		public void SectionHandlerGivesTheNamesInOrderOrNull()
		{
			XmlDocument config = new XmlDocument();
			// The comment and the nameless add must both be passed over.
			config.LoadXml("<disabledServices><add name='B.asmx' /><!-- note --><add /><add name='A.asmx' /></disabledServices>");
			DisabledServicesSectionHandler handler = new DisabledServicesSectionHandler();

			Assert.Equal(new string[] { "B.asmx", "A.asmx" }, handler.Create(null, null, config.DocumentElement));
			config.LoadXml("<disabledServices />");
			// An empty section gives null, not an empty array.
			Assert.Null(handler.Create(null, null, config.DocumentElement));
		}
	}
}
