/*
 * Tests the options window by driving its private controls, found through reflection, and by
 * reading the WordSnippet.exe.config it leaves in the current folder. Each test gets its own empty
 * temporary folder as the current folder and a shown form. Dispose closes the form, restores the
 * folder and deletes the temporary one. The cases are the defaults shown when no key is saved, a
 * save that writes all four keys and closes the form, and an exit that writes nothing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using WordSnippet_Configurator;
using Xunit;

// The tests share WordSnippet.exe.config and the current folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfiguratorTests : IDisposable
{
	private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	private string oldFolder = Environment.CurrentDirectory;
	private WordSnippetConfigurator form = new WordSnippetConfigurator();

	public ConfiguratorTests()
	{
		Directory.CreateDirectory(folder);
		Environment.CurrentDirectory = folder;
		// The test runner's config holds none of the keys; showing the form raises Load.
		form.Show();
	}

	public void Dispose()
	{
		form.Dispose();
		Environment.CurrentDirectory = oldFolder;
		Directory.Delete(folder, true);
	}

	private object Control(string name)
	{
		// Reads a private instance field by name; a wrong name makes GetField return null and this
		// call throw.
		return typeof(WordSnippetConfigurator).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	[Fact]
	public void OpeningWithNoSavedKeysShowsTheFallbackFoldersOn()
	{
		Assert.Equal("C:\\Program Files\\WordSnippet\\Word Snippets", ((TextBox)Control("txtWordSnippetFolder")).Text);
		Assert.Equal("C:\\Program Files\\WordSnippet\\Outlook Snippets", ((TextBox)Control("txtOutlookSnippetFolder")).Text);
		Assert.True(((CheckBox)Control("checkUseWithWord")).Checked);
		Assert.True(((CheckBox)Control("checkUseWithOutlook")).Checked);
	}

	[Fact]
	public void SaveAndExitWritesTheFourKeys()
	{
		((TextBox)Control("txtWordSnippetFolder")).Text = "/home/tom/Tom & \"Jerry\"";
		((CheckBox)Control("checkUseWithOutlook")).Checked = false;
		((Button)Control("btnSaveExit")).PerformClick();

		XmlDocument config = new XmlDocument();
		config.Load("WordSnippet.exe.config");
		// Exactly four add elements: one per key, with none repeated.
		Assert.Equal(4, config.SelectNodes("/configuration/appSettings/add").Count);
		Assert.Equal("True", Value(config, "EnableWordSnippets"));
		Assert.Equal("/home/tom/Tom & \"Jerry\"", Value(config, "WordSnippets"));
		Assert.Equal("False", Value(config, "EnableOutlookSnippets"));
		Assert.Equal("C:\\Program Files\\WordSnippet\\Outlook Snippets", Value(config, "OutlookSnippets"));
		Assert.True(form.IsDisposed);
	}

	private static string Value(XmlDocument config, string key)
	{
		return ((XmlElement)config.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']")).GetAttribute("value");
	}

	[Fact]
	public void ExitWithoutSavingWritesNothing()
	{
		((TextBox)Control("txtWordSnippetFolder")).Text = "/home/tom";
		((Button)Control("btnExit")).PerformClick();
		Assert.False(File.Exists("WordSnippet.exe.config"));
		Assert.True(form.IsDisposed);
	}
}
