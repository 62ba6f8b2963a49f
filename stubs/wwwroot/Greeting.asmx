<%@ WebService Language="C#" Class="Greeting" %>
// A service of the served site (stubs/), for the tool to disable and enable.
using System.Web.Services;

public class Greeting : WebService
{
	[WebMethod]
	public string Hello(string name)
	{
		return "Hello, " + name;
	}
}
