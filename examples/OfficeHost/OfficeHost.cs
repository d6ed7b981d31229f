// Does the host's part for the add-in, with the stand-ins of Word and Outlook: starts
// WordSnippet.Connect as the host does at start-up, prints the WordSnippet menu, clicks one item
// and prints the document's text, or the mail's body, after the click.
using System;
using Extensibility;
using office = Microsoft.Office.Core;
using word = Microsoft.Office.Interop.Word;
using outlook = Microsoft.Office.Interop.Outlook;

class OfficeHost
{
	[STAThread]
	static int Main(string[] args)
	{
		// A missing or unknown host name prints the usage and exits with 2; a missing menu or item
		// exits with 1, and success with 0.
		if(args.Length == 0 || (args[0] != "word" && args[0] != "outlook"))
		{
			Console.Error.WriteLine("usage: mono OfficeHost.exe word|outlook [ITEM] [TEXT] [START] [LENGTH]");
			return 2;
		}
		string text = (args.Length > 2) ? args[2] : "";
		word.ApplicationClass wordApp = new word.ApplicationClass();
		outlook.Application outlookApp = new outlook.Application();
		outlook.MailItem mail = new outlook.MailItem();
		object application = outlookApp;
		if(args[0] == "word")
		{
			application = wordApp;
			wordApp.Selection.Document.Text = text;
			// Without START the cursor goes to the end of the text, and without LENGTH nothing is
			// selected: for TEXT "abc" Start and End are both 3.
			wordApp.Selection.Start = (args.Length > 3) ? int.Parse(args[3]) : text.Length;
			wordApp.Selection.End = wordApp.Selection.Start + ((args.Length > 4) ? int.Parse(args[4]) : 0);
		}
		mail.Body = text;

		Array custom = new object[0];
		WordSnippet.Connect connect = new WordSnippet.Connect();
		connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
		connect.OnStartupComplete(ref custom);
		// Outlook has no bar of its own here. The bar exists only on a mail window opened after
		// OnStartupComplete: Add raises NewInspector, and the handler hooked at start-up installs
		// the bar.
		office.CommandBars bars = wordApp.CommandBars;
		if(application == outlookApp)
		{
			bars = outlookApp.Inspectors.Add(mail).CommandBars;
		}

		office.CommandBarPopup menu = null;
		foreach(office.CommandBar bar in bars)
		{
			if(bar.Name == "WordSnippet")
			{
				menu = (office.CommandBarPopup)bar.Controls[1];
			}
		}
		// No bar means the settings turned the add-in off for this host, or start-up failed, since
		// OnStartupComplete swallows errors.
		if(menu == null)
		{
			Console.WriteLine("No WordSnippet bar: the add-in is off for " + args[0] + ".");
			return 1;
		}
		Print(menu, "");
		if(args.Length < 2)
		{
			return 0;
		}

		office.CommandBarControl item = menu;
		// ITEM is a caption path such as Letters/Greeting, matched one segment per menu level.
		// Where captions repeat, the last match wins, and the descent stops at the first button.
		foreach(string caption in args[1].Split('/'))
		{
			office.CommandBarControls controls = ((office.CommandBarPopup)item).Controls;
			item = null;
			for(int i = 1; i <= controls.Count; i++)
			{
				if(controls[i].Caption == caption)
				{
					item = controls[i];
				}
			}
			if(!(item is office.CommandBarPopup))
			{
				break;
			}
		}
		// A segment that matches nothing leaves item null, which also lands here.
		if(!(item is office.CommandBarButton))
		{
			Console.Error.WriteLine("No item " + args[1] + " in the menu.");
			return 1;
		}
		((office.CommandBarButton)item).Execute();
		Console.WriteLine();
		Console.WriteLine((application == wordApp) ? "The document after the click:" : "The mail's body after the click:");
		Console.WriteLine((application == wordApp) ? wordApp.Selection.Document.Text : mail.Body);
		return 0;
	}

	/// <summary>
	/// Walks the menu depth first, each level two spaces deeper.
	/// </summary>
	static void Print(office.CommandBarControl control, string indent)
	{
		Console.WriteLine(indent + control.Caption);
		if(control is office.CommandBarPopup)
		{
			office.CommandBarControls controls = ((office.CommandBarPopup)control).Controls;
			for(int i = 1; i <= controls.Count; i++)
			{
				Print(controls[i], indent + "  ");
			}
		}
	}
}
