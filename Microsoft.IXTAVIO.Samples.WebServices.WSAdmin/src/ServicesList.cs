using System;
using System.Data;
using System.Xml;
using System.Configuration;
using System.DirectoryServices;
using System.IO;
using System.Xml.Xsl;
using Microsoft.Win32;

namespace Microsoft.IXTAVIO.Samples.WebServices.WSAdmin
{
	public class ServicesList
	{
		private DataSet wsDataSet;
		private string webServerName;
	
		public ServicesList()
		{
			wsDataSet = null;
		}
	
		/// <summary>
		/// Builds a new DataSet and replaces the field, so data from any earlier call is dropped.
		/// </summary>
		private DataSet CreateDataSet()
		{
			wsDataSet = new DataSet();

			//Create a table -> WebSites
			DataTable tableSite = new DataTable("WebSites");

			//Columns -> name, ipPortHostName
			DataColumn columnSiteName = new DataColumn("name", typeof(System.String));
			tableSite.Columns.Add(columnSiteName);

			DataColumn columnSiteIPPortHost = new DataColumn("ipPortHostName", typeof(System.String));
			tableSite.Columns.Add(columnSiteIPPortHost);

			//add a PrimaryKey
			tableSite.PrimaryKey = new DataColumn[] { tableSite.Columns["ipPortHostName"] };
			wsDataSet.Tables.Add(tableSite);

			//Create a new data table -> VirtualDirs.
			DataTable tableVDir = new DataTable("VirtualDirs");

			//create a column -> Id. This is an autoincrement column.

			DataColumn columnVDirId = new DataColumn("Id", typeof(System.Int32));
			columnVDirId.AutoIncrement = true;
			tableVDir.Columns.Add(columnVDirId);

			DataColumn columnVDirName = new DataColumn("name", typeof(System.String));
			tableVDir.Columns.Add(columnVDirName);

			DataColumn columnVDirParentIP = new DataColumn("parentIPPortHost", typeof(System.String));
			tableVDir.Columns.Add(columnVDirParentIP);

			DataColumn columnVDirParentID = new DataColumn("parentId", typeof(System.Int32));
			tableVDir.Columns.Add(columnVDirParentID);
            
			DataColumn columnVDirPath = new DataColumn("path", typeof(System.String));
			tableVDir.Columns.Add(columnVDirPath);

			DataColumn columnVDirAdsPath = new DataColumn("vDirPath", typeof(System.String));
			tableVDir.Columns.Add(columnVDirAdsPath);

			//Add a primary key to the VirtualDirs table

			tableVDir.PrimaryKey = new DataColumn[] { tableVDir.Columns["Id"] };
			wsDataSet.Tables.Add(tableVDir);

			//Add a parent child relationship website->virtual directory.
			wsDataSet.Relations.Add("website_vdir", tableSite.Columns["ipPortHostName"], tableVDir.Columns["parentIPPortHost"]);
		
			//Add a parent-child relationship virtual-directory->virtual directory
			wsDataSet.Relations.Add("vdir_vdir", columnVDirId , columnVDirParentID);

			//return dataset

			return wsDataSet;
		}
	
		//The GetServices method returns the list of all 
		//virtual directories present on that machine.

		public DataSet GetServices(string serverName)
		{
			DirectoryEntry root;
			string rootDSE = "IIS://" + serverName + "/W3svc";
			this.webServerName = serverName;
			//Build a DataSet that captures the information about every
			//website and it's virtual directories present on the machine.
			wsDataSet = this.CreateDataSet();
		
			try
			{
				//Connect to IIS root
				root = new DirectoryEntry(rootDSE);

				//Loop through each child of the IIS root. 
				foreach(DirectoryEntry website in root.Children)
				{
					if (website.SchemaClassName == "IIsWebServer")
					{
						// A site of several bindings has them as an array, joined so that each site
						// keeps a key of its own.
						object serverBindings = website.Properties["ServerBindings"].Value;
						string ipPortHostName = serverBindings is object[] ? String.Join(" ", (object[])serverBindings) : serverBindings.ToString();

						//create a new row in the WebSites table with the fields
						DataRow drWebSite = wsDataSet.Tables["WebSites"].NewRow();
						drWebSite["name"] = website.Properties["ServerComment"].Value.ToString();

						drWebSite["ipPortHostName"] = ipPortHostName;
						wsDataSet.Tables["WebSites"].Rows.Add(drWebSite);
					
						//the root directory of the Website has parentId = 0
						DirectoryEntry virtualDir = new DirectoryEntry(rootDSE + "/" + website.Name + "/Root");

						DataRow drVRoot = wsDataSet.Tables["VirtualDirs"].NewRow();
						drVRoot["name"] = "root";
						drVRoot["parentIPPortHost"] = ipPortHostName;
						// Site roots take parentId 0. The Id column starts at 0, so the first root
						// row gets Id 0 as well and matches this value under the vdir_vdir
						// relation.
						drVRoot["parentId"] = 0;
						string rootPath = virtualDir.Properties["Path"].Value.ToString();
						drVRoot["path"] = rootPath;
						drVRoot["vDirPath"] = virtualDir.Path;
						wsDataSet.Tables["VirtualDirs"].Rows.Add(drVRoot);
						int parentId = 0;
						this.CheckChildren(virtualDir, ipPortHostName, parentId); 
					}
				}
				// AcceptChanges marks every row as unchanged, so the caller gets a DataSet with no
				// pending changes.
				wsDataSet.AcceptChanges();
				return wsDataSet;
			}
			catch
			{
				// Every failure inside this block, including a missing property or a duplicate
				// key, reaches the caller as this one message.
				throw new Exception("Incorrect Server Name. Please enter again");
			}
		}

		/// <summary>
		/// Recursion adds one row per metabase child in depth-first order, so each parent row
		/// exists before its children.
		/// </summary>
		private void CheckChildren(DirectoryEntry de, string ipPortHost, int parentId)
		{
			string path;
			foreach(DirectoryEntry childDir in de.Children)
			{
				path = this.GetDirectoryEntryPath(childDir);

				//create a new row in the data table 
				DataRow drVDir = wsDataSet.Tables["VirtualDirs"].NewRow();
				drVDir["name"] = childDir.Name;
				drVDir["parentIPPortHost"] = ipPortHost;
				drVDir["parentId"] = parentId;
				drVDir["path"] = path;
				drVDir["vDirPath"] = childDir.Path;
				wsDataSet.Tables["VirtualDirs"].Rows.Add(drVDir);

				//query all child nodes of the virtual directory
		
				//pass the Id of this node as the parent of the next level
				int newParentId = (int)drVDir["Id"];
				CheckChildren(childDir, ipPortHost, newParentId);
			}
		}

		private string GetDirectoryEntryPath(DirectoryEntry de)
		{
			// Stays null for entries that are neither virtual nor plain directories. If a lookup
			// fails partway up the chain, the partial relative path is returned.
			string path = null;
			if (null != de)
			{
				if(de.SchemaClassName == "IIsWebVirtualDir")
				{
					path = de.Properties["Path"].Value.ToString();
				}
				else if(de.SchemaClassName == "IIsWebDirectory")
				{
					try
					{
						DirectoryEntry parent = de.Parent;
						path = de.Name;

						// Climbs through plain IIsWebDirectory parents, adding each name in front,
						// until it reaches a node with a Path property. For example, root Path
						// C:\site with parent a and child b gives C:\site\a\b.
						while (parent.SchemaClassName == "IIsWebDirectory")
						{
							path = parent.Name + "\\" + path;
							parent = parent.Parent;
						}
                    
						path = parent.Properties["Path"].Value.ToString() + "\\" + path;
                    
					}
					catch //If unable to find the path, keep the value found so far
					{}
				}
			}
			return path;
		}
	
		private DataTable CreateWebServicesTable()
		{
			DataTable table = new DataTable("WebServices");
			DataColumn name = new DataColumn("name", typeof(string));
			table.Columns.Add(name);
		
			DataColumn status = new DataColumn("status", typeof(string));
			table.Columns.Add(status);

			DataColumn changeStatus = new DataColumn("changeStatus", typeof(bool));
			table.Columns.Add(changeStatus);

			return table;
		}

		/// <summary>
		/// Both flags start false and become true as soon as a file in the chain declares the
		/// matching entry. A flag that is already true is never reset.
		/// </summary>
		private void AreRequiredModulesPresent(DirectoryEntry de, 
			XmlDocument configDoc, out bool isHttpModulePresent, 
			out bool isConfigSectionPresent)
		{
			isHttpModulePresent = false;
			isConfigSectionPresent = false;
		
			//Get the value of the httpModule from web.config
			string moduleName = ConfigurationSettings.AppSettings["DisabledModule"];
		
			//Get the value of the httpModules section from web.config
			string typeVal = "system.web/httpModules/add[@type='" + moduleName + "']";

			//Get the value of the disabledServices section in configSections
			string configSec =  "configSections/sectionGroup[@name='system.web']/section[@name='disabledServices']";

			//Select the root node
			XmlNode rootNode = configDoc.DocumentElement;

		
			//Navigate to the required nodes and match the values
			XmlNode nodeSec = rootNode.SelectSingleNode(typeVal);
			XmlNode nodeConfigSec = rootNode.SelectSingleNode(configSec);

			if (null != nodeSec)
			{
				isHttpModulePresent = true;
			}
			if(null != nodeConfigSec)
			{
				isConfigSectionPresent = true;
			}

			//if both are present, no need to search further. This is the lowest level- the
			//web-config present in the same directory at which the Virtual directory was created
			if (isHttpModulePresent && isConfigSectionPresent)
			{
				return;
			}
			else
			{
				//get the parent of the virtual directory
				DirectoryEntry parentDir = de.Parent;
				XmlDocument xmlDoc;
				xmlDoc = new XmlDocument();

				//check the config file of the parent virtual directory
				while (parentDir.SchemaClassName != "IIsWebServer")
				{
					string fullPath = this.GetDirectoryEntryPath(parentDir);
					string filePath = fullPath + @"\web.config";
					FileInfo configFile = new FileInfo(filePath);

					if (configFile.Exists)
					{
						try
						{
							xmlDoc.Load(filePath);
							rootNode = xmlDoc.DocumentElement;
							if (!isHttpModulePresent)
							{
								nodeSec = rootNode.SelectSingleNode(typeVal);
								if (null != nodeSec)
								{
									isHttpModulePresent = true;
								}
							}
							if (!isConfigSectionPresent)
							{
								nodeConfigSec = rootNode.SelectSingleNode(configSec);
								if (null != nodeConfigSec)
								{
									isConfigSectionPresent = true;
								}
							}
							if (isHttpModulePresent && isConfigSectionPresent)
							{
								return;
							}
						}
						catch
						{}
					}
					parentDir = parentDir.Parent;
				}
				//if not found in the web.config of the parent directory, then search the 
				//machine.config 
				try
				{
					//Check for the value in the machine config
					xmlDoc.Load(this.GetMachineConfigPath());
					rootNode = xmlDoc.DocumentElement;
					if (!isHttpModulePresent)
					{
						nodeSec = rootNode.SelectSingleNode(typeVal);
						if (null != nodeSec)
						{
							isHttpModulePresent = true;
						}
					}
					if (!isConfigSectionPresent)
					{
						nodeConfigSec = rootNode.SelectSingleNode(configSec);
						if (null != nodeConfigSec)
						{
							isConfigSectionPresent = true;
						}
					}
					if (isHttpModulePresent && isConfigSectionPresent)
					{
						return;
					}
				}
				catch
				{}
			}
		}
	
		public DataTable GetASMXFilesFromPath(string vDirPath)
		{
			DirectoryEntry de = new DirectoryEntry(vDirPath);
			DirectoryInfo dirOfvDir = null;
			string pathOfVirtDir = this.GetDirectoryEntryPath(de);
		
			//Get the directory from the path
		
			try
			{
				dirOfvDir = new DirectoryInfo(pathOfVirtDir);
			}
			catch //No path corresponding to this virtual directory was found
			{
				throw new Exception("Could not find the corresponding physical directory");
			}

			//return all ASMX files present in this directory
			FileInfo[] webServiceFiles = dirOfvDir.GetFiles ("*.asmx");

			int fileCount = webServiceFiles.Length;
			DataTable webServices = null;
			// When there are no .asmx files, the method returns null, not an empty table.
			if (fileCount != 0) //directory has web service files
			{
				XmlDocument configDoc = null;
				string configPath = pathOfVirtDir + @"\web.config";
				string overallStatus = "Enabled";
            
				FileInfo configFile = new FileInfo(configPath);
			
				if(configFile.Exists) //web.config exists in this directory
				{
					//load the content of web.config
                
					try
					{
						configDoc = LoadWebConfig(configPath);
					}
					catch //Failed to load /previous error
					{
						configDoc = null;
						// When web.config cannot be loaded, every row carries this message instead
						// of Enabled, and no row is checked against disabledServices.
						overallStatus = "Error Loading web.config. Status could not be determined.";
					}
				}
			
				//create a DataTable where each row contains ASMX Status.
				//Each time a virtual directory is navigated, a new created 
				//table will replace ths previous table
			
				webServices = this.CreateWebServicesTable();
			
				//Navigate the config file fto obtain the entries of this virtual directory
				XmlNode configRoot = null;
				XmlNodeList newNodeList = null;
				string xpathNodesList = "system.web/disabledServices/add[@name]";

				if(configDoc != null)
				{
					//Obtain the root Node
					configRoot = configDoc.DocumentElement; 
				
					//Get the XmlNodeList that has all nodes matching the xpath string
					newNodeList = configRoot.SelectNodes(xpathNodesList);
				}
				for(int i = 0; i < fileCount ; i++ )
				{
					//Add a row in to the table for this ASMX file.
					DataRow wsRow = webServices.NewRow();
					wsRow["name"] = webServiceFiles[i].Name;
					wsRow["status"] = overallStatus;
					wsRow["changeStatus"] = false;
					webServices.Rows.Add(wsRow);
                
					if(configDoc != null && newNodeList != null)
					{
						//compare the name of ASMX file with the NameAttribute to determine whether disabled
						foreach (XmlNode nd in newNodeList)
						{
							//ASMX file name and name attribute are not case sensitive
							if(((string)wsRow["name"]).ToUpper() == nd.Attributes["name"].Value.ToUpper())
							{
								//determine whether httpmodules and section are present
								bool isHttpModulePresent;
								bool isConfigSectionPresent;
								this.AreRequiredModulesPresent(de, configDoc, 
									out isHttpModulePresent, 
									out isConfigSectionPresent);
							
								if(isHttpModulePresent && isConfigSectionPresent)
								{
									wsRow["status"] = "Disabled";
								}
							}
						}
					}
				}
			}
			return webServices;
		}
	
		/// <summary>
		/// Picks machine.config for 1.1 if that policy key exists, otherwise for 1.0. Returns null
		/// when neither key is present.
		/// </summary>
		private string GetMachineConfigPath()
		{
			string installRootPath;
			string configPath = null;
			RegistryKey rLocalMachine = Registry.LocalMachine;
			RegistryKey rSDotNET = rLocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework");
			// InstallRoot must end in a path separator, because the version folder is appended
			// directly to it.
			installRootPath = (string)rSDotNET.GetValue("InstallRoot");
			RegistryKey rSPolicy11 = rSDotNET.OpenSubKey(@"policy\v1.1");
			RegistryKey rSPolicy10 = rSDotNET.OpenSubKey(@"policy\v1.0");
		
			if (rSPolicy11 != null)
			{
				configPath = installRootPath + @"v1.1.4322\CONFIG\machine.config";
			}
			else if (rSPolicy10 !=null)
			{
				configPath = installRootPath + @"v1.0.3705\CONFIG\machine.config";
			}
			return configPath;
		}

		private XmlDocument LoadWebConfig(string path)
		{
			//create an xmldocument preserving whitespaces. This would ensure that we
			//get same content as the original web.config when we save it.
			XmlDocument xd = new XmlDocument();
			// Keeping whitespace lets an edited file save back close to its first layout.
			xd.PreserveWhitespace = true;
			xd.Load(path);
			return xd;
		}

		private void SaveChangesToWebConfig(XmlDocument webConfigDoc, string path)
		{
			//save all changes to the webconfig file, and properly format the file even
			//if it was empty and open the file for writing
			XmlTextWriter tw = new XmlTextWriter(path, null);
			tw.Formatting = Formatting.Indented;
			webConfigDoc.Save(tw);
			tw.Close();
		}

		private XmlDocument CreateNewWebConfigFile(string path)
		{
			//create the document from scratch- this will write all the boilerplate code that
			// is required to have a valid web.config file
		
			XmlDocument xd = new XmlDocument();
			// This builds only configuration/system.web in memory. Nothing is written until
			// SaveChangesToWebConfig runs.
			XmlNode root = xd.CreateElement("configuration");

			//add the system.web element. This creates a valid document
			//that could be helpful for any subsequent operations
			XmlNode webElement = xd.CreateElement("system.web");
			root.AppendChild(webElement);
			xd.AppendChild(root);
			return xd;
		}

		public void UpdateWebServices(DataTable table, string vDirPath)
		{
			if (null != table)
			{

				DirectoryEntry de = new DirectoryEntry(vDirPath);
				string pathOfVirtDir = this.GetDirectoryEntryPath(de);
			
				//Obtain the FileInfo of the Config File.
				string filePath = pathOfVirtDir + "\\web.config";

				FileInfo configFile = new FileInfo(filePath);
				XmlDocument configXmlDoc = null;
				// A missing web.config is created in memory and then written by the final save,
				// even when the table has no rows.
				if(!configFile.Exists)
				{
					//The document that would be used to write the changesback into the
					//web.config
					configXmlDoc = CreateNewWebConfigFile(filePath);
				}
				else //file exists
				{
					try
					{
						configXmlDoc = LoadWebConfig(filePath);
					}
					catch
					{
						throw new Exception("Error Loading web.config. Status cannot be changed.");
					}
				}
	
				bool reqModuleStatus = false;
		
				//make a loop to navigate through all rows in the DataSet 
				foreach (DataRow row in table.Rows)
				{
					//Check the row status. If it has been disabled earlier, then simply
					//remove it from the node
					if((bool)row["status"]) //row is disabled
					{
						//retreive the disabledServices node
						XmlNode xmlRoot = configXmlDoc.DocumentElement;
						string xPathDisableNode = "system.web/disabledServices";
						XmlNode disableNode = xmlRoot.SelectSingleNode(xPathDisableNode);
						this.RemoveNode(disableNode, (string)row["name"]);
					}
					else
					{
						// The module and section check and the additions run at most once per
						// call, before the first entry is added, so the file gets no duplicate
						// httpModules or configSections entries however many services are listed.
						if(!reqModuleStatus)
						{
							reqModuleStatus = true; //we need to configure these only once
							//check if system.web/httpModule entry is present
							//if not- add it

							bool isHttpModulePresent;
							bool isConfigSectionPresent;
							this.AreRequiredModulesPresent(de, configXmlDoc,
								out isHttpModulePresent, 
								out isConfigSectionPresent);
						
							if(!isHttpModulePresent)
							{
								this.AddHttpModuleEntry(configXmlDoc);
							}
							if(!isConfigSectionPresent)
							{
								this.AddDisableSection(configXmlDoc);
							}
						}
						//Disable the row by adding it to the disabledServices section.
						//Check if an entry for this ASMX file is present. If absent then 
						//add it
						string xPathAdd = "system.web/disabledServices/add[@name]";

						XmlNode xmlRoot = configXmlDoc.DocumentElement;
						XmlNodeList addNodes = xmlRoot.SelectNodes(xPathAdd);
						bool isWsPresent =false;
				
						foreach (XmlNode nd in addNodes)
						{
							if(nd.Attributes["name"].Value.ToUpper()== ((string)row["name"]).ToUpper() )
							{
								isWsPresent = true;
							}
						}
						if(!isWsPresent)
						{
							this.AddDisabledServicesNode(configXmlDoc, (string)row["name"]);
						}
					}
				}
				// The file is written once, after all rows have been handled, so an exception
				// partway through leaves the file on disk as it was.
				this.SaveChangesToWebConfig(configXmlDoc, filePath);
			}
		}

		private void RemoveNode(XmlNode parentNode, string name)
		{
			if(null != parentNode)
			{
				//Note:- not select single node here as more than one node with same name
				//can be present. this is an error case, but can still happen. remove all
				//Get the webServiceNode
				
				XmlNodeList wsNodes = parentNode.SelectNodes("add[@name]");
				int wsNodesCount = wsNodes.Count;

				if(wsNodesCount > 0)
				{
					//loop through and delete whereever the name is matched. This covers 
					//the error condition- wsNodes having more than one node with same name
					foreach (XmlNode nd in wsNodes)
					{
						//NOTE:- THIS COMPARISON SHOULD NOT BE CASE SENSITIVE
						if(nd.Attributes["name"].Value.ToUpper() == name.ToUpper())
						{
							parentNode.RemoveChild(nd);
						}
					}
				}
			}
		}

		private void AddHttpModuleEntry(XmlDocument webConfigDoc)
		{
			//create an xml node with the entry 
			//<add name="DisabledModule" type="..." /> 

			XmlNode xmlRoot = webConfigDoc.DocumentElement;
		
			string moduleName = ConfigurationSettings.AppSettings["DisabledModule"];
			// The lookup is by name, while AreRequiredModulesPresent looks by type. An entry with
			// this name but a different type throws here, and nothing is added.
			string xPathModule = "system.web/httpModules/add[@name='DisabledModule']";

			XmlNode httpModuleNode = xmlRoot.SelectSingleNode(xPathModule);
		
			if (null == httpModuleNode)
			{
				XmlNode httpModuleSubnode;
				string xPathhttpModules = "system.web/httpModules";
				httpModuleSubnode = xmlRoot.SelectSingleNode(xPathhttpModules);

				if (null == httpModuleSubnode)// http modules section is absent
				{
					XmlNode webNode = xmlRoot.SelectSingleNode("system.web");
					httpModuleSubnode = webConfigDoc.CreateElement("httpModules");
					// A new httpModules element is appended under system.web.
					webNode.AppendChild(httpModuleSubnode);
				}
				// create a node <add name="DisabledModule" type="..." />
				httpModuleNode = webConfigDoc.CreateElement("add");

				//add the attributes to the nodes
				XmlAttribute moduleNameAttrib = webConfigDoc.CreateAttribute("name");
				moduleNameAttrib.Value = "DisabledModule";
				httpModuleNode.Attributes.Append(moduleNameAttrib);
				XmlAttribute moduleTypeAttrib = webConfigDoc.CreateAttribute("type");
				moduleTypeAttrib.Value = ConfigurationSettings.AppSettings["DisabledModule"];
				httpModuleNode.Attributes.Append(moduleTypeAttrib);
				httpModuleSubnode.AppendChild(httpModuleNode);
			}
			else
				throw new Exception("There's an entry called DisableModule already present in the httpModules section. Services could not be disabled");
		}

		private void AddDisableSection(XmlDocument configDoc)
		{
			//create and add a <sectionGroup name="system.web"> element
			//add <section name="disabledServices"> element to it
		
			XmlNode xmlRoot = configDoc.DocumentElement;
			//create a node <configSections>
			XmlNode configSecNode = xmlRoot.SelectSingleNode("configSections");
			if (null == configSecNode)
			{
				//create a node and prpend before any of the root nodes
				configSecNode = configDoc.CreateElement("configSections");
				// configSections is put first under the root element, since it is placed ahead of
				// the other sections.
				xmlRoot.PrependChild(configSecNode);
			}
			//create a node <sectionGroup name="system.web">
			XmlNode secGroup = xmlRoot.SelectSingleNode(@"configSections/sectionGroup[@name='system.web']");
			if (null == secGroup)
			{
				secGroup = configDoc.CreateElement("sectionGroup");
				XmlAttribute secGroupName = configDoc.CreateAttribute("name");
				secGroupName.Value =  "system.web";
				secGroup.Attributes.Append(secGroupName);
				//apend as a child to the configSection  node
				configSecNode.AppendChild(secGroup);
			
			}

			//create a node <section name="disabledServices" type="...">
			XmlNode configSubSecNode = xmlRoot.SelectSingleNode(@"configSections/sectionGroup[@name='system.web']/section[@name='disabledServices']");

			if(null == configSubSecNode)
			{
				XmlNode sectionGroupNode = xmlRoot.SelectSingleNode(@"configSections/sectionGroup[@name='system.web']");
				configSubSecNode = configDoc.CreateElement("section");
				XmlAttribute secName = configDoc.CreateAttribute("name");
				secName.Value =  "disabledServices";
				configSubSecNode.Attributes.Append(secName);
				XmlAttribute secType = configDoc.CreateAttribute("type");
				secType.Value = ConfigurationSettings.AppSettings["disabledServices"];
				configSubSecNode.Attributes.Append(secType);
				sectionGroupNode.AppendChild(configSubSecNode);
			}
			else
			{
				//system.web/disabledServices node is present. ensure that it is correct
				string configSecValue = ConfigurationSettings.AppSettings["disabledServices"];
				// A section with the expected type throws, stopping the update. A section with
				// another type is left as it is, and no error is raised.
				if(configSubSecNode.Attributes["type"].Value.ToUpper() == configSecValue.ToUpper())
				{
					//throw an exception if there's an entry called disabledServices present
					throw new Exception("There's an entry called disabledServices already present in configSections. Services could not be disabled");
				}
			}
		}

		private void AddDisabledServicesNode(XmlDocument webConfigDoc, string name)
		{
			XmlNode xmlRoot = webConfigDoc.DocumentElement;
			string xPath = "system.web";
			//Get the system.web node
			XmlNode webNode = xmlRoot.SelectSingleNode(xPath);
			// system.web must exist already. A file without it makes this call fail.
			XmlNode disableServicesNode = webNode.SelectSingleNode("disabledServices");
			if(null == disableServicesNode) //required node is absent
			{
				disableServicesNode = webConfigDoc.CreateElement("disabledServices");
				webNode.AppendChild(disableServicesNode);
			}
			//create a new node and add it 
			XmlElement wsNode = webConfigDoc.CreateElement("add");

			//create an attribute
			XmlAttribute wsName = webConfigDoc.CreateAttribute("name");
			wsName.Value = name;
			wsNode.Attributes.Append(wsName);
			disableServicesNode.AppendChild(wsNode);
		}
	}
}
