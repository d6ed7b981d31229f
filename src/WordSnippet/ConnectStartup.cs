namespace WordSnippet
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using word = Microsoft.Office.Interop.Word;
	using outlook = Microsoft.Office.Interop.Outlook;
	using office = Microsoft.Office.Core;

	public partial class Connect
	{
		/// <summary>
		///		Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		///		Installs the snippet bar in Word, or in every new mail window of Outlook, and
		///		watches the snippet folder.
		/// </summary>
		public void OnStartupComplete(ref Array custom)
		{
			try
			{
				if(applicationObject is outlook.Application)
				{
					if(!ReadSettings("EnableOutlookSnippets", "OutlookSnippets", "C:\\Program Files\\WordSnippet\\Outlook Snippets"))
					{
						return;
					}
					((outlook.Application)applicationObject).Inspectors.NewInspector += new outlook.InspectorsEvents_NewInspectorEventHandler(InstallSnippetBarInNewInspector);
				}
				else
				{
					if(!ReadSettings("EnableWordSnippets", "WordSnippets", "C:\\Program Files\\WordSnippet\\Word Snippets"))
					{
						return;
					}
					CreateSnippetBar(((word.Application)applicationObject).CommandBars);
				}
				watcher = new FileSystemWatcher(path);
				watcher.IncludeSubdirectories = true;
				watcher.Changed += new FileSystemEventHandler(FileSystemChanged);
				watcher.Created += new FileSystemEventHandler(FileSystemChanged);
				watcher.Deleted += new FileSystemEventHandler(FileSystemChanged);
				watcher.Renamed += new RenamedEventHandler(FileSystemRenamed);
				watcher.EnableRaisingEvents = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads one host's settings from the options window's WordSnippet.exe.config beside this
		/// assembly, sets path to its folder and tells whether the add-in is on for that host.
		/// As in the options window, a missing file or key means on, with the fallback folder.
		/// </summary>
		private bool ReadSettings(string enableKey, string folderKey, string fallbackFolder)
		{
			try
			{
				XmlDocument config = new XmlDocument();
				config.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "WordSnippet.exe.config"));
				path = ((XmlElement)config.SelectSingleNode("/configuration/appSettings/add[@key='" + folderKey + "']")).GetAttribute("value");
				return ((XmlElement)config.SelectSingleNode("/configuration/appSettings/add[@key='" + enableKey + "']")).GetAttribute("value") == "True";
			}
			catch
			{
				path = fallbackFolder;
				return true;
			}
		}

		private void RecursiveAdd(ref office.CommandBarPopup popup, string path, Random rand)
		{
			// Folders and files are listed in name order, as Windows lists them.
			string[] folders = Directory.GetDirectories(path);
			Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
			foreach(string folder in folders)
			{
				office.CommandBarPopup subMenu = (office.CommandBarPopup)popup.Controls.Add(office.MsoControlType.msoControlPopup, omissing, omissing, omissing, omissing);
				subMenu.Caption = Path.GetFileName(folder);
				subMenu.Visible = true;
				RecursiveAdd(ref subMenu, folder, rand);
			}
			string[] files = Directory.GetFiles(path);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			foreach(string file in files)
			{
				office.CommandBarButton button = (office.CommandBarButton)popup.Controls.Add(office.MsoControlType.msoControlButton, omissing, omissing, omissing, omissing);
				button.Caption = Path.GetFileNameWithoutExtension(file);
				button.Visible = true;
				// The tag is the key of the file's path in the hashtable, so it must be unique.
				string tag = rand.Next().ToString();
				while(hash.ContainsKey(tag))
				{
					tag = rand.Next().ToString();
				}
				button.Tag = tag;
				hash[tag] = file;
				button.Click += new office._CommandBarButtonEvents_ClickEventHandler(SnippetButton_Click);
			}
		}
	}
}
