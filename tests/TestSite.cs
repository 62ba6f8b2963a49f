using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Xunit;

// IIS_METABASE is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WSAdminTool.Tests
{
	// A temp folder with a metabase, named through IIS_METABASE, of one web site: ROOT is site/, which
	// holds A.asmx and B.asmx; its virtual directory Tool is tool/, holding the plain directory Scripts.
	public class TestSite : IDisposable
	{
		public readonly string Folder;

		public TestSite()
		{
			Folder = Path.Combine(Path.GetTempPath(), "wsadmin-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(PathOf("site"));
			File.WriteAllText(PathOf("MetaBase.xml"), "<MBProperty>"
				+ "<IIsWebService Location='/LM/W3SVC' />"
				+ "<IIsWebServer Location='/LM/W3SVC/1' ServerComment='Test Site' ServerBindings=':80:' />"
				+ "<IIsWebVirtualDir Location='/LM/W3SVC/1/ROOT' Path='site' />"
				+ "<IIsWebVirtualDir Location='/LM/W3SVC/1/ROOT/Tool' Path='tool' />"
				+ "<IIsWebDirectory Location='/LM/W3SVC/1/ROOT/Tool/Scripts' />"
				+ "</MBProperty>");
			Environment.SetEnvironmentVariable("IIS_METABASE", PathOf("MetaBase.xml"));
			foreach (string name in new string[] { "A", "B" })
				File.WriteAllText(PathOf("site/" + name + ".asmx"),
					"<%@ WebService Language=\"C#\" Class=\"" + name + "\" %>\n"
					+ "public class " + name + " : System.Web.Services.WebService {\n"
					+ "[System.Web.Services.WebMethod] public string Name() { return \"" + name + "\"; } }\n");
		}

		public string PathOf(string name)
		{
			return Path.Combine(Folder, name);
		}

		// Writes site/web.config as the tool does to disable the named service, behind an entry with no
		// name that every part passes over.
		public void DisableInConfig(string service)
		{
			File.WriteAllText(PathOf("site/web.config"), "<configuration><configSections><sectionGroup name='system.web'>"
				+ "<section name='disabledServices' type='Microsoft.IXTAVIO.Samples.WebServices.WSAdminConfigHandlers.DisabledServicesSectionHandler, WSAdminConfigHandlers' />"
				+ "</sectionGroup></configSections><system.web><httpModules>"
				+ "<add name='DisabledModule' type='Microsoft.IXTAVIO.Samples.WebServices.WSAdminTool.DisableService, DisableService' />"
				+ "</httpModules><disabledServices><add /><add name='" + service + "' /></disabledServices></system.web></configuration>");
		}

		// Copies the tool's web root into tool/ and starts ASP.NET on it.
		public AspNetHost StartTool()
		{
			string source = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(source, "WSAdminTool")))
				source = Path.GetDirectoryName(source.TrimEnd('/'));
			Copy(Path.Combine(source, "WSAdminTool", "src"), PathOf("tool"));
			return AspNetHost.Start(PathOf("tool"));
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string folder in Directory.GetDirectories(from))
				Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}
	}

	// Runs requests through ASP.NET in an application domain of its own over a web root, whose bin/
	// gets this assembly.
	public class AspNetHost : MarshalByRefObject
	{
		public static AspNetHost Start(string webRoot)
		{
			string assembly = typeof(AspNetHost).Assembly.Location;
			Directory.CreateDirectory(Path.Combine(webRoot, "bin"));
			File.Copy(assembly, Path.Combine(webRoot, "bin", Path.GetFileName(assembly)), true);
			return (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", webRoot);
		}

		// The status code and the body of a GET, or of a POST of the url-encoded form when there is one.
		public string[] Run(string page, string query, string form)
		{
			StringWriter body = new StringWriter();
			Request request = new Request(page, query, form, body);
			HttpRuntime.ProcessRequest(request);
			request.Ended.WaitOne();
			return new string[] { request.Status.ToString(), body.ToString() };
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		private class Request : SimpleWorkerRequest
		{
			private byte[] form;
			public int Status = 200;
			public ManualResetEvent Ended = new ManualResetEvent(false);

			public Request(string page, string query, string form, TextWriter output) : base(page, query, output)
			{
				this.form = form == null ? null : System.Text.Encoding.ASCII.GetBytes(form);
			}

			public override string GetHttpVerbName()
			{
				return form == null ? "GET" : "POST";
			}

			public override byte[] GetPreloadedEntityBody()
			{
				return form;
			}

			public override bool IsEntireEntityBodyIsPreloaded()
			{
				return form != null;
			}

			public override string GetKnownRequestHeader(int index)
			{
				if (form != null && index == HeaderContentType)
					return "application/x-www-form-urlencoded";
				if (form != null && index == HeaderContentLength)
					return form.Length.ToString();
				return base.GetKnownRequestHeader(index);
			}

			public override void SendStatus(int statusCode, string statusDescription)
			{
				Status = statusCode;
			}

			public override void EndOfRequest()
			{
				base.EndOfRequest();
				Ended.Set();
			}
		}
	}
}
