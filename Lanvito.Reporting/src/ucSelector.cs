using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Lanvito.Common;
using Lanvito.Data;
using Lanvito.Data.Queries;

namespace Lanvito.Reporting
{
	/// <summary>
	/// The filter choices of the report screens: one per cycle report attribute and one of event
	/// texts. A change raises FilterCriteriaChanged with every choice made, keyed as the filter
	/// list queries read them.
	/// </summary>
	public class ucSelector : UserControl
	{
		#region Events
		public class FilterCriteriaChangedEventArgs : EventArgs
		{
			private Dictionary<string, string> _filterCriteria;
			public FilterCriteriaChangedEventArgs(Dictionary<string, string> FilterCriteria)
			{
				_filterCriteria = FilterCriteria;
			}
			public Dictionary<string, string> FilterCriteria
			{
				get { return _filterCriteria; }
			}
		}
		public delegate void FilterCriteriaChangedEventHandler(object sender, FilterCriteriaChangedEventArgs e);
		public event FilterCriteriaChangedEventHandler FilterCriteriaChanged;
		#endregion

		#region Fields
		/// <summary>
		/// The criterion keys, in the order of the choices.
		/// </summary>
		private static readonly string[] _keys = { "MACHINESTATION", "DATE", "OPERATOR", "PATIENT", "PHYSICIAN", "SCOPE", "EVENTTEXT" };
		private static readonly string[] _captions = { "Machine / Station", "Date", "Operator", "Patient", "Physician", "Scope", "Event" };
		/// <summary>
		/// Slot i holds the choice for _keys[i] and _captions[i].
		/// </summary>
		private ComboBox[] _choices = new ComboBox[_keys.Length];
		/// <summary>
		/// True while SelectorsLoad resets the boxes, so setting SelectedIndex there raises no
		/// FilterCriteriaChanged.
		/// </summary>
		private bool _filling = false;
		#endregion

		#region Constructors
		public ucSelector()
		{
			for (int i = 0; i < _keys.Length; i++)
			{
				Label label = new Label();
				label.Text = _captions[i];
				label.SetBounds(8, 8 + i * 56, 160, 18);
				_choices[i] = new ComboBox();
				_choices[i].DropDownStyle = ComboBoxStyle.DropDownList;
				_choices[i].SetBounds(8, 28 + i * 56, 160, 24);
				_choices[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				_choices[i].SelectedIndexChanged += new EventHandler(choice_SelectedIndexChanged);
				this.Controls.Add(label);
				this.Controls.Add(_choices[i]);
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Fills the choices from the database, each with "(All)" first; a choice's text is its
		/// criterion value. Every choice starts at "(All)".
		/// </summary>
		public void SelectorsLoad()
		{
			_filling = true;
			try
			{
				foreach (Lanvito.Data.Enums.CycleReportAttributes attribute in Enum.GetValues(typeof(Lanvito.Data.Enums.CycleReportAttributes)))
				{
					List<string> choices = new List<string>();
					foreach (DictionaryEntry[] row in new SelectDistinctCycleReportAttribute().Select(attribute, true))
					{
						if (row[0].Value == DBNull.Value) continue;
						// Machine and station are joined with no separator into one criterion
						// value.
						if (attribute == Lanvito.Data.Enums.CycleReportAttributes.MachineStation)
							choices.Add(row[0].Value.ToString() + row[1].Value.ToString());
						else if (attribute == Lanvito.Data.Enums.CycleReportAttributes.Date)
						{
							// The time of day is dropped and a repeated day is kept once; the list
							// is then sorted newest first.
							string day = Convert.ToDateTime(row[0].Value).Date.ToShortDateString();
							if (!choices.Contains(day)) choices.Add(day);
						}
						else
							choices.Add(row[0].Value.ToString());
					}
					if (attribute == Lanvito.Data.Enums.CycleReportAttributes.Date)
						choices.Sort((a, b) => Convert.ToDateTime(b).CompareTo(Convert.ToDateTime(a)));
					// The enum value is used as the slot index, so the CycleReportAttributes
					// values must run from 0 in the order of _keys, which leaves the last slot for
					// event texts.
					Fill(_choices[(int)attribute], choices);
				}

				List<string> texts = new List<string>();
				foreach (DictionaryEntry[] row in new SelectDistinctLogEventText().Select(true))
					if (row[0].Value != DBNull.Value) texts.Add(row[0].Value.ToString());
				Fill(_choices[_keys.Length - 1], texts);
			}
			finally
			{
				// Reset even when a query throws, or later changes would never raise the event.
				_filling = false;
			}
		}
		#endregion

		#region Private methods
		private void Fill(ComboBox Box, List<string> Choices)
		{
			Box.Items.Clear();
			Box.Items.Add("(All)");
			foreach (string choice in Choices) Box.Items.Add(choice);
			Box.SelectedIndex = 0;
		}

		private void choice_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_filling || FilterCriteriaChanged == null) return;

			// Built fresh on each change, and empty when every choice is "(All)".
			Dictionary<string, string> criteria = new Dictionary<string, string>();
			for (int i = 0; i < _keys.Length; i++)
			{
				// Item 0 is "(All)", which sets no criterion.
				if (_choices[i].SelectedIndex > 0) criteria.Add(_keys[i], (string)_choices[i].SelectedItem);
			}
			FilterCriteriaChanged(this, new FilterCriteriaChangedEventArgs(criteria));
		}
		#endregion
	}
}
