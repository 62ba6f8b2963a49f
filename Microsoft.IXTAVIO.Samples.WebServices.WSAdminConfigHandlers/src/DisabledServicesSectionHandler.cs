using System.Configuration;
using System.Xml;

namespace Microsoft.IXTAVIO.Samples.WebServices.WSAdminConfigHandlers
{
public class DisabledServicesSectionHandler : IConfigurationSectionHandler
{
	public DisabledServicesSectionHandler()
	{
	}
	
	public object Create(object parent, object input, XmlNode node)
	{
		string[] serviceNames = null;

		// Obtain parameters from node: the elements with a name, passing over comments and the like
		XmlNodeList services = node.SelectNodes("*[@name]");
		int serviceCnt = services.Count;

		// With no named entries the array stays null, so callers receive null rather than an empty
		// array.
		if (serviceCnt != 0)
		{
			serviceNames = new string[serviceCnt] ;

			// Each entry's name fills the slot matching its position among the named elements.
			for (int i = 0; i < serviceCnt; i++)
				serviceNames[i] = services[i].Attributes["name"].Value;
		}
		
		return serviceNames;
	}
}

}
