// Stand-in for the Office command bars (Microsoft.Office.Core), as Word and Outlook show them.
// It keeps the bars and controls in lists; a button's Execute() is the user's click.
namespace Microsoft.Office.Core
{
	using System;
	using System.Collections;

	public enum MsoBarPosition
	{
		msoBarTop
	}

	public enum MsoControlType
	{
		msoControlButton,
		msoControlPopup
	}

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBars : IEnumerable
	{
		private ArrayList bars = new ArrayList();

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			CommandBar bar = new CommandBar();
			bar.Name = (string)Name;
			bar.Parent = bars;
			bars.Add(bar);
			return bar;
		}

		public IEnumerator GetEnumerator()
		{
			return bars.GetEnumerator();
		}
	}

	public class CommandBar
	{
		public string Name;
		public CommandBarControls Controls = new CommandBarControls();
		internal ArrayList Parent;

		public void Delete()
		{
			Parent.Remove(this);
		}
	}

	public class CommandBarControls
	{
		private ArrayList controls = new ArrayList();

		public int Count
		{
			get { return controls.Count; }
		}

		// Office collections count from 1.
		public CommandBarControl this[object Index]
		{
			get { return (CommandBarControl)controls[(int)Index - 1]; }
		}

		/// <summary>
		/// Id, Parameter, Before and Temporary are ignored here, so every control is appended;
		/// Office instead inserts the new control ahead of the one at position Before when Before
		/// is given.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControl control;
			if((MsoControlType)Type == MsoControlType.msoControlPopup)
			{
				control = new CommandBarPopup();
			}
			else
			{
				control = new CommandBarButton();
			}
			control.Parent = controls;
			controls.Add(control);
			return control;
		}
	}

	public class CommandBarControl
	{
		public string Caption;
		public string Tag;
		public bool Visible;
		internal ArrayList Parent;

		public void Delete(object Temporary)
		{
			Parent.Remove(this);
		}
	}

	public class CommandBarPopup : CommandBarControl
	{
		public CommandBarControls Controls = new CommandBarControls();
	}

	public class CommandBarButton : CommandBarControl
	{
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public void Execute()
		{
			bool cancel = false;
			if(Click != null)
			{
				Click(this, ref cancel);
			}
		}
	}
}
