// Stand-in for Word (Microsoft.Office.Interop.Word), which can't run here. Documents are plain
// text: Open reads a file as text and ends it with Word's closing paragraph mark "\r", and the
// Selection works on the text of the document that the host has open.
namespace Microsoft.Office.Interop.Word
{
	using System;
	using System.Collections;
	using System.IO;
	using Microsoft.Office.Core;

	public enum WdCollapseDirection
	{
		wdCollapseEnd
	}

	public class Application
	{
		public CommandBars CommandBars = new CommandBars();
		public Documents Documents = new Documents();
		public Selection Selection = new Selection();

		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
		}
	}

	public class ApplicationClass : Application
	{
	}

	public class Documents
	{
		public Document Open(ref object FileName, ref object o2, ref object o3, ref object o4, ref object o5, ref object o6, ref object o7, ref object o8,
			ref object o9, ref object o10, ref object o11, ref object o12, ref object o13, ref object o14, ref object o15, ref object o16)
		{
			Document doc = new Document();
			doc.Text = File.ReadAllText((string)FileName) + "\r";
			return doc;
		}
	}

	public class Document
	{
		// The whole text of the document.
		public string Text = "";

		public Range Range(ref object Start, ref object End)
		{
			Range range = new Range();
			range.Document = this;
			range.Start = (Start is int) ? (int)Start : 0;
			range.End = (End is int) ? (int)End : Text.Length;
			return range;
		}

		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
		}
	}

	public class Range
	{
		public Document Document = new Document();
		public int Start;
		public int End;

		public string Text
		{
			get { return Document.Text.Substring(Start, End - Start); }
		}

		public ArrayList Characters
		{
			get { return new ArrayList(Text.ToCharArray()); }
		}

		public void Delete(ref object Unit, ref object Count)
		{
			Document.Text = Document.Text.Remove(Start, End - Start);
			End = Start;
		}
	}

	// The selection is the range of the host's document between Start and End.
	public class Selection : Range
	{
		public Range Range
		{
			get { return this; }
		}

		public void InsertBefore(string Text)
		{
			Document.Text = Document.Text.Insert(Start, Text);
			End += Text.Length;
		}

		public void Collapse(ref object Direction)
		{
			if((WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseEnd)
			{
				Start = End;
			}
			else
			{
				End = Start;
			}
		}
	}
}
