// Stand-in for Outlook (Microsoft.Office.Interop.Outlook), which can't run here. A mail window
// (Inspector) has its own command bars; the one opened last is the active one.
namespace Microsoft.Office.Interop.Outlook
{
	using System;
	using System.Collections;
	using Microsoft.Office.Core;

	public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

	public class Application
	{
		public Inspectors Inspectors = new Inspectors();

		public Inspector ActiveInspector()
		{
			return Inspectors.Active;
		}
	}

	public class Inspectors
	{
		internal Inspector Active;

		public event InspectorsEvents_NewInspectorEventHandler NewInspector;

		public Inspector Add(object Item)
		{
			Inspector inspector = new Inspector();
			inspector.CurrentItem = Item;
			Active = inspector;
			if(NewInspector != null)
			{
				NewInspector(inspector);
			}
			return inspector;
		}
	}

	public class Inspector
	{
		public CommandBars CommandBars = new CommandBars();
		public object CurrentItem;
		public object WordEditor;
	}

	public class MailItem
	{
		public string Body = "";
	}
}
