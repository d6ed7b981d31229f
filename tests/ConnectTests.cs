using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Extensibility;
using WordSnippet;
using Xunit;
using office = Microsoft.Office.Core;
using outlook = Microsoft.Office.Interop.Outlook;
using word = Microsoft.Office.Interop.Word;

public class ConnectTests : IDisposable
{
	private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	/// <summary>
	/// ReadSettings reads the config from this spot; deleting it after each test leaves the next
	/// test without saved settings.
	/// </summary>
	private string config = Path.Combine(Path.GetDirectoryName(typeof(Connect).Assembly.Location), "WordSnippet.exe.config");
	private Array custom = new object[0];

	public ConnectTests()
	{
		Directory.CreateDirectory(Path.Combine(folder, "Letters"));
		File.WriteAllText(Path.Combine(folder, "Hello.txt"), "Hello world");
		File.WriteAllText(Path.Combine(folder, "Letters/Greeting.txt"), "Dear Sir");
	}

	public void Dispose()
	{
		File.Delete(config);
		Directory.Delete(folder, true);
	}

	// Writes the settings as the options window does (Outlook always on, with the test's folder)
	// and starts the add-in as the host does.
	private Connect Start(object application, string enableWord, string wordFolder)
	{
		File.WriteAllText(config, "<configuration><appSettings>"
			+ "<add key='EnableWordSnippets' value='" + enableWord + "' /><add key='WordSnippets' value='" + wordFolder + "' />"
			+ "<add key='EnableOutlookSnippets' value='True' /><add key='OutlookSnippets' value='" + folder + "' />"
			+ "</appSettings></configuration>");
		Connect connect = new Connect();
		connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
		connect.OnStartupComplete(ref custom);
		return connect;
	}

	private static office.CommandBarPopup Menu(office.CommandBars bars)
	{
		foreach(office.CommandBar bar in bars)
		{
			if(bar.Name == "WordSnippet")
			{
				return (office.CommandBarPopup)bar.Controls[1];
			}
		}
		return null;
	}

	// The menu's captions, a submenu's items in brackets.
	private static string Captions(office.CommandBarPopup popup)
	{
		// For the test folder this gives WordSnippet(Letters(Greeting) Hello): folders come before
		// files, and extensions are dropped.
		string captions = popup.Caption + "(";
		for(int i = 1; i <= popup.Controls.Count; i++)
		{
			office.CommandBarControl control = popup.Controls[i];
			captions += (i > 1 ? " " : "") + ((control is office.CommandBarPopup) ? Captions((office.CommandBarPopup)control) : control.Caption);
		}
		return captions + ")";
	}

	[Fact]
	public void WordStartBuildsTheMenuOfTheFolderUnlessOff()
	{
		word.ApplicationClass word = new word.ApplicationClass();
		Start(word, "True", folder);
		Assert.Equal("WordSnippet(Letters(Greeting) Hello)", Captions(Menu(word.CommandBars)));

		word = new word.ApplicationClass();
		Start(word, "False", folder);
		// With Word off, OnStartupComplete returns before creating any bar.
		Assert.Empty(word.CommandBars);
	}

	[Fact]
	public void OutlookStartGivesANewMailWindowTheMenu()
	{
		outlook.Application outlook = new outlook.Application();
		// The Word folder is bogus on purpose: Outlook reads only its own keys, so the menu still
		// lists the test folder.
		Start(outlook, "True", "/no/such/folder");
		outlook.Inspector inspector = outlook.Inspectors.Add(new outlook.MailItem());
		Assert.Equal("WordSnippet(Letters(Greeting) Hello)", Captions(Menu(inspector.CommandBars)));
	}

	[Fact]
	public void ClickInWordInsertsTheFileAtTheCursor()
	{
		word.ApplicationClass word = new word.ApplicationClass();
		Connect connect = Start(word, "True", folder);
		// Letters is control 1, so Hello is 2.
		office.CommandBarButton hello = (office.CommandBarButton)Menu(word.CommandBars).Controls[2];
		word.Selection.Document.Text = "Dear Bob, how are you";
		// The selection covers Bob (5 to 8). The click replaces it with the 11 characters of Hello
		// world and leaves the cursor after them, at 5 + 11 = 16, so the second click inserts
		// there.
		word.Selection.Start = 5;
		word.Selection.End = 8;
		hello.Execute();
		Assert.Equal("Dear Hello world, how are you", word.Selection.Document.Text);
		Assert.Equal(16, word.Selection.Start);
		Assert.Equal(16, word.Selection.End);
		hello.Execute();
		Assert.Equal("Dear Hello worldHello world, how are you", word.Selection.Document.Text);

		// A file deleted before the watcher has rebuilt the menu inserts nothing.
		((FileSystemWatcher)typeof(Connect).GetField("watcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connect)).EnableRaisingEvents = false;
		File.Delete(Path.Combine(folder, "Hello.txt"));
		hello.Execute();
		Assert.Equal("Dear Hello worldHello world, how are you", word.Selection.Document.Text);
	}

	[Fact]
	public void ClickInOutlookPutsTheFileInPlaceOfTheMarker()
	{
		outlook.Application outlook = new outlook.Application();
		Start(outlook, "True", folder);
		outlook.MailItem mail = new outlook.MailItem();
		office.CommandBarButton hello = (office.CommandBarButton)Menu(outlook.Inspectors.Add(mail).CommandBars).Controls[2];
		// The marker `*! is replaced by the file's text; the second click finds no marker and
		// leaves the body alone.
		mail.Body = "Hi `*! there";
		hello.Execute();
		Assert.Equal("Hi Hello world there", mail.Body);
		hello.Execute();
		Assert.Equal("Hi Hello world there", mail.Body);
	}

	[Fact]
	public void AFileAddedToTheFolderAppearsInTheMenu()
	{
		word.ApplicationClass word = new word.ApplicationClass();
		Start(word, "True", folder);
		File.WriteAllText(Path.Combine(folder, "Added.txt"), "Added");
		// Watcher events come on another thread, so this polls up to 100 times at 100 ms, 10
		// seconds in all; Added sorts ahead of Hello.
		for(int i = 0; i < 100 && Captions(Menu(word.CommandBars)) != "WordSnippet(Letters(Greeting) Added Hello)"; i++)
		{
			Thread.Sleep(100);
		}
		Assert.Equal("WordSnippet(Letters(Greeting) Added Hello)", Captions(Menu(word.CommandBars)));
	}

	[Fact]
	public void UnloadRemovesTheBarUnlessTheHostShutsDown()
	{
		word.ApplicationClass word = new word.ApplicationClass();
		// A host shutdown leaves the bar in place.
		Start(word, "True", folder).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
		Assert.NotNull(Menu(word.CommandBars));

		// A folder that does not exist gives an empty menu and no watcher, which, unlike the menu,
		// outlives the add-in.
		word = new word.ApplicationClass();
		Start(word, "True", "/no/such/folder").OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
		Assert.Empty(word.CommandBars);
	}
}
