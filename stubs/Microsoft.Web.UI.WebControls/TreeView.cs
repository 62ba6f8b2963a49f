// Stand-in for the TreeView and TreeNode of IE Web Controls (Microsoft.Web.UI.WebControls), which no
// registry serves. Both derive from System.Web.UI.WebControls' own, which do all the rendering; only
// the members that IISTreeView uses are added.
namespace Microsoft.Web.UI.WebControls
{
	public class TreeView : System.Web.UI.WebControls.TreeView
	{
		// Nodes here are links, which never post back; the setting is only kept.
		private bool autoPostBack;

		public bool AutoPostBack
		{
			get { return autoPostBack; }
			set { autoPostBack = value; }
		}

		// How many levels are shown expanded at first.
		public int ExpandLevel
		{
			get { return ExpandDepth; }
			set { ExpandDepth = value; }
		}
	}

	public class TreeNode : System.Web.UI.WebControls.TreeNode
	{
		public System.Web.UI.WebControls.TreeNodeCollection Nodes
		{
			get { return ChildNodes; }
		}
	}
}
