using System;
using System.Web;
using System.Xml;

namespace Microsoft.IXTAVIO.Samples.WebServices.WSAdminTool
{
  public class DisableService : IHttpModule
  {
     public void Dispose()
     {
     }
    
     public void Init(HttpApplication app)
     {
       app.BeginRequest += new EventHandler(OnBeginRequest);
     }

    //ASP.NET notifies us when any ASP.NET request comes in.
    private void OnBeginRequest(object obj,EventArgs ea)
    {
      HttpApplication h = (HttpApplication) obj;
      if (IsWebServiceDisabled(h))
      {
        //At this point, we have a disabled service.
        //  Send a 404 - Resource cannot be found.
        h.Context.Response.StatusCode = 404;
        h.Context.Response.StatusDescription = "The resource cannot be found";
        // This skips the handler, so the service never runs for a disabled name.
        h.CompleteRequest();
      }
    }

    //Parse the URL and see if it is a disabled service.
    private bool IsWebServiceDisabled(HttpApplication app)
    {
      string path = app.Context.Request.PhysicalPath;

      // Only the last directory separator is used, so the file name is compared without any folder,
      // and the web.config read is the one beside the requested file, not the application root's.
      int nLastSlash = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
      
      string serviceName = path.Substring(nLastSlash+1);
      path = path.Substring(0,nLastSlash);
      
      string configPath = path + "\\web.config";

      XmlDocument d = new XmlDocument();
      // With no resolver, external entities and DTD references in web.config are not fetched.
      d.XmlResolver = null;
      XmlNode n;
      XmlNodeList nl;
     
      //Now that we have the web service document, search the web.config
      //file for disabled services.
      
      try
      {
        d.Load(configPath);
        
        n = d.DocumentElement;
        nl = n.SelectNodes("system.web/disabledServices/add[@name]");
        
        foreach (XmlNode x in nl)
        {
          // The name match ignores case. An add element with no name attribute is passed over.
          if (serviceName.ToUpper() == x.Attributes["name"].Value.ToUpper())
          {
            return true;
          }
        }
      }
      catch
      {
        // Any load or parse failure, such as a missing web.config, leaves the service enabled.
      }
      return false;
    }
  }
}
