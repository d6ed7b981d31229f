namespace WordSnippet
{
	using System;
	using Extensibility;
	using System.Runtime.InteropServices;
	using System.IO;
	using System.Collections;
	using word = Microsoft.Office.Interop.Word;
	using outlook = Microsoft.Office.Interop.Outlook;
	using office = Microsoft.Office.Core;
	using Microsoft.Win32;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	///   The object for implementing an Add-in.
	/// </summary>
	/// <seealso class='IDTExtensibility2' />
	[GuidAttribute("41226D93-A5F8-46CF-B4A6-81E2CC7630DB"), ProgId("WordSnippet.Connect")]
	public partial class Connect : Object, Extensibility.IDTExtensibility2
	{
		private object applicationObject;
		private object addInInstance;
		private office.CommandBarPopup menu;
		private FileSystemWatcher watcher;
		private string path = null;
		private bool bInstalled = false;
		private object omissing = System.Reflection.Missing.Value;
		private object oFalse = false;
		private object oTrue = true;
		private office.CommandBar snippetBar= null;
		private Hashtable hash;

		public Connect()
		{
			hash = new Hashtable();
		}

		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
		{
			applicationObject = application;
			addInInstance = addInInst;
			// For any load other than startup, startup-complete work is run here, since the host
			// will not raise that event later.
			if(connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
			{
				OnStartupComplete(ref custom);
			}				
		}
		

		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
		{
			// On host shutdown the toolbar is not removed at this point.
			if(disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
			{
				OnBeginShutdown(ref custom);
			}
            applicationObject = null;
		}
		
        public void OnAddInsUpdate (ref Array custom)
        {
        }
        private void InstallSnippetBarInNewInspector(outlook.Inspector inspector)
        {
            try
            {
                CreateSnippetBar(inspector.CommandBars);
            }
            catch
            {
            }
        }
		public void CreateSnippetBar(office.CommandBars oCommandBars)
		{
			menu = null;
			try
			{
				snippetBar = null;
				// Every bar is scanned, so when several share the name, the last match is reused
				// instead of adding another.
				foreach(office.CommandBar cBar in oCommandBars)
				{
					if(cBar.Name == "WordSnippet")
					{
						snippetBar = cBar;
					}
				}
				if(snippetBar ==null)
				{
					snippetBar = oCommandBars.Add("WordSnippet",office.MsoBarPosition.msoBarTop,omissing, omissing);
				}
			}
			catch
			{
			}
			try
			{
				// Office collections are 1-based, so the first control is deleted repeatedly until
				// the bar is empty.
				while(snippetBar.Controls.Count>0)
				{
					snippetBar.Controls[1].Delete(oFalse);
				}
			}
			catch
			{
			}
			

			try
			{
				//Add a command bar control
                menu = (office.CommandBarPopup)this.snippetBar.Controls.Add(office.MsoControlType.msoControlPopup,omissing, omissing, omissing, omissing);
				//set its display properties
				menu.Caption = "WordSnippet";
				menu.Tag = "WordSnippet";
				menu.Visible = true;

				FillMenu();

				bInstalled = true;
			}
			catch
			{
			}		
		}

		// Mono raises the folder watcher's events on several threads at once: one rebuild at a time.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private void FillMenu()
		{
			// we use a random number generator to generate a 
			// unique tag.
			Random rand = new Random((int)DateTime.Now.Ticks);
			try
			{
				// The menu is emptied before rebuilding so that a refresh from the folder watcher
				// does not duplicate entries.
				RecursiveDelete(ref menu);
				RecursiveAdd(ref menu,path, rand);
			}
			catch
			{
			}
		}

		private void RecursiveDelete(ref office.CommandBarPopup popup)
		{
			// First we must recursively remove all controls
			
			try
			{
				while (popup.Controls.Count >0)
				{
					// Controls are always taken from index 1 because each deletion shifts the rest
					// down.
					object control = popup.Controls[1];
					if (control is office.CommandBarPopup)
					{
						office.CommandBarPopup parent = (office.CommandBarPopup) control;
						// The popup tag is cleared before its children are removed; only button
						// tags are keys in the hashtable.
						parent.Tag = "";
						RecursiveDelete(ref parent);
						parent.Delete(this.oFalse);
					}
					else if (control is office.CommandBarButton)
                    {
						office.CommandBarButton button = (office.CommandBarButton) control;
						//Remove the button tag from the hastable
						hash.Remove(button.Tag);
						button.Delete(this.oFalse);
					}
				}
			}
			catch(SystemException SysErr)
			{
				MessageBox.Show(SysErr.Message);
			}
		}

		/// <summary>
		///		Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		///		Receives notification that the application is being unloaded.
		/// </summary>
		/// <param term='custom'>
		///		Array of parameters that are host application specific.
		/// </param>
		/// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref Array custom)
		{
			// Only a fully built toolbar is torn down; bInstalled is set after the menu is filled.
			if(this.bInstalled)
			{
                this.menu.Delete(this.omissing);
				this.menu = null;
                this.snippetBar.Delete();
				this.snippetBar = null;
			}
		}


         
		private void SnippetButton_Click(office.CommandBarButton button, ref bool cancel)
		{
			// Get file path
			string path = hash[button.Tag].ToString();
			if(File.Exists(path))
			{	
				object filename = path;
				// A separate Word instance reads the snippet file, and it is quit below once the
				// document is closed or reading it fails.
				word.Application app = new word.ApplicationClass();
				string textClip;
				try
				{
					word.Document doc = app.Documents.Open(ref filename, ref omissing, ref oTrue, ref oFalse
						, ref omissing, ref omissing, ref oFalse, ref omissing, ref omissing, ref omissing, ref omissing, ref oFalse, ref omissing, ref omissing, ref omissing, ref omissing);
			
					//The text appears also to contain a paragraph mark
					textClip =  doc.Range(ref omissing, ref omissing).Text;
					// Strip the final character
					textClip = textClip.Substring(0,textClip.Length-1);
							
					//Close the document
					doc.Close(ref oFalse, ref omissing, ref omissing); //close just the snippet doc, not the running instance of word
				}
				finally
				{
					//Close the Word Application, also when the file can't be opened or read
					app.Quit(ref oFalse, ref omissing, ref omissing);
				}
				// we're in Outlook
				try
				{
					outlook.Application OutlookApp = (outlook.Application)this.applicationObject;
					outlook.Inspector insp = OutlookApp.ActiveInspector(); 
					object wordEditor = insp.WordEditor;
					if(insp.CurrentItem is outlook.MailItem)				
					{	
						outlook.MailItem mailItem = (outlook.MailItem)insp.CurrentItem;						
						//This statement is necessary to get a reference 
						//To the application that Outlook is using to 
						//Carry out the WordInspector Edit
						SendKeys.SendWait("`*!");
						// The marker text was typed into the editor by the keystrokes just sent,
						// so finding it locates the cursor in the plain-text body; when it is
						// absent (-1) nothing is inserted.
						int iMark = mailItem.Body.IndexOf("`*!");
						if(iMark!=-1)
						{
							// Three characters are skipped after the marker because the marker is
							// three characters long; the snippet replaces it in place.
							mailItem.Body = mailItem.Body.Substring(0,iMark)+ textClip + mailItem.Body.Substring(iMark+3);
						}						
					}

				}
				catch
				{
					// we're in Word
					word.Application WordApp = (word.ApplicationClass) this.applicationObject;                        
					//Empty the selection 
					if(WordApp.Selection.Range.Characters.Count >1)
					{
						WordApp.Selection.Range.Delete(ref omissing, ref omissing);                        
					}
					WordApp.Selection.InsertBefore(textClip);
					object oCollapse = word.WdCollapseDirection.wdCollapseEnd;
					// Collapsing to the end leaves the cursor after the inserted text, ready for
					// further typing.
					WordApp.Selection.Collapse(ref oCollapse);
				}
			}
			
		}
		/// <summary>
		/// This method will be called if the WordSnippet file folder is changed or the
		/// path has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileSystemChanged(object sender, FileSystemEventArgs e)
		{
			FillMenu();
		}

		/// <summary>
		/// This method will be called if the WordSnippet folder is renamed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileSystemRenamed(object sender, RenamedEventArgs e)
		{
			FillMenu();
		}

	}
}
