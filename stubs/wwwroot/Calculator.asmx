<%@ WebService Language="C#" Class="Calculator" %>
// A service of the served site (stubs/), for the tool to disable and enable.
using System.Web.Services;

public class Calculator : WebService
{
	[WebMethod]
	public int Add(int a, int b)
	{
		return a + b;
	}
}
