/*
 * Edits one Transducer in place. OnLoad copies its settings into the controls. Every text change
 * then re-runs inputTextBox_TextChanged, which marks each box valid (Window background) or invalid
 * (Pink) and turns OK/Apply on or off from those colours. UpdateTransducer writes the control
 * values back inside a lock on the first module, between BeginUpdate and EndUpdate. The three
 * constant lists keep their TransducerConstant objects in the ListViewItem Tags. The updated flags
 * decide whether those lists and the sub-expression rows are copied back on the next Apply or OK.
 * A 250 ms timer refreshes the live value and min/max statistics until the form closes.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Transducers;

namespace LanraTix.WinApps.Enlight {
	// - History
	//   	Min/Max
	// - Parameters
	//   	Warning Threshold
	//		Limits
	//			Minimum
	//			Maximum
	//  Testing Expression
	//		Value
	//		Min/Max
	// - Constants
	// - Identification
	//   	Name
	//		Description
	//		Active/InActive
	//		Visible/Not-Visible
	//		Rate
	//		Expression
	//   - Averages

	public partial class EditTransducerForm : EnlightFormBase {
		/// <summary>
		/// Sets the number of sub-expression rows. OnLoad indexes the row arrays by the
		/// transducer's own sub-expression count, so that count must not exceed this value.
		/// </summary>
		private const int mDefaultSubExpressionCount = 3;
		/// <summary>
		/// The first module is used both as the lock object in UpdateTransducer and as the source
		/// of FBG sensor names that IDs must not collide with.
		/// </summary>
		private ModuleManager mModuleManager = ModuleManager.GetInstance();
		private TransducerManager mTransducerManager = TransducerManager.GetInstance();
		/// <summary>
		/// Edited directly: UpdateTransducer assigns to this object rather than to a copy.
		/// </summary>
		private Transducer mTransducer;
		/// <summary>
		/// A WinForms timer, so its Tick runs on the UI thread and may touch controls directly.
		/// </summary>
		private System.Windows.Forms.Timer mUpdateTimer;

		/// <summary>
		/// Parallel arrays: index i in all three refers to the same on-screen row.
		/// </summary>
		private TextBox[] mSubExpressionIDTextBoxes = new TextBox[mDefaultSubExpressionCount];
		private TextBox[] mSubExpressionTextBoxes = new TextBox[mDefaultSubExpressionCount];
		private ComboBox[] mSubExpressionCompensationTypeComboBoxes = new ComboBox[mDefaultSubExpressionCount];

		private System.Text.RegularExpressions.Regex mIdRegularExpressionValidator = new Regex(@"^[a-z,A-Z][\w,_]*$");

		/// <summary>
		/// Updated flags, set by the list and sub-expression handlers and cleared by
		/// UpdateTransducer after copying. While one is false, the matching transducer property is
		/// left untouched.
		/// </summary>
		private bool mSubExpressionUpdated = false;
		private bool mConstantsUpdated = false;
		private bool mSensorReferencesUpdated = false;
		private bool mTransducerReferencesUpdated = false;

		#region Constructors
		/// <summary>
		/// Builds the controls, starts the refresh timer and fills the row arrays. mTransducer is
		/// still null here, which UpdateStatistics tolerates by checking for null.
		/// </summary>
		private EditTransducerForm(bool touchScreenEnabled)
			: base(touchScreenEnabled) {
			InitializeComponent();

			mUpdateTimer = new System.Windows.Forms.Timer();
			mUpdateTimer.Interval = 250;
			mUpdateTimer.Tick += new EventHandler(mUpdateTimer_Tick);
			mUpdateTimer.Start();

			mSubExpressionIDTextBoxes[0] = subExpression1IDTextBox;
			mSubExpressionIDTextBoxes[1] = subExpression2IDTextBox;
			mSubExpressionIDTextBoxes[2] = subExpression3IDTextBox;
			mSubExpressionTextBoxes[0] = subExpression1TextBox;
			mSubExpressionTextBoxes[1] = subExpression2TextBox;
			mSubExpressionTextBoxes[2] = subExpression3TextBox;
			mSubExpressionCompensationTypeComboBoxes[0] = subExpression1CompensationTypeComboBox;
			mSubExpressionCompensationTypeComboBoxes[1] = subExpression2CompensationTypeComboBox;
			mSubExpressionCompensationTypeComboBoxes[2] = subExpression3CompensationTypeComboBox;
		}
		
		/// <summary>
		/// Chains to the private constructor, so the controls exist before the transducer is
		/// stored.
		/// </summary>
		public EditTransducerForm(Transducer transducer, bool touchScreenEnabled) : this(touchScreenEnabled) {
			mTransducer = transducer;
		}

		private Transducer Transducer {
			get { return mTransducer; }
		}
		#endregion

		#region Properties
		private string TransducerID {
			get { return idTextBox.Text; }
		}

		private string TransducerName {
			get { return nameTextBox.Text; }
		}

		private string TransducerDescription {
			get { return descriptionTextBox.Text; }
		}

		/// <summary>
		/// Parses the selected name back into the enum. This works because OnLoad binds the combo
		/// to Enum.GetNames. With no selection, Enum.Parse receives null and throws.
		/// </summary>
		private MeasurementType MeasurementType {
			get { return (MeasurementType) Enum.Parse(typeof(MeasurementType), (string) measurementTypeComboBox.SelectedItem); }
		}

		/// <summary>
		/// The empty string that OnLoad adds as the first entry is returned as-is for "no group".
		/// </summary>
		private string GroupName {
			get { return (string) groupComboBox.SelectedItem; }
		}

		private string Reference {
			get { return referenceTextBox.Text; }
		}

		private string Expression {
			get { return expressionTextBox.Text; }
		}

		private string WarningThreshold {
			get { return warningThresholdTextBox.Text; }
		}

		private string LimitMinimum {
			get { return limitMinimumTextBox.Text; }
		}

		private string LimitMaximum {
			get { return limitMaximumTextBox.Text; }
		}

		private string RangeMinimum {
			get { return rangeMinimumTextBox.Text; }
		}

		private string RangeMaximum {
			get { return rangeMaximumTextBox.Text; }
		}

		private bool IsActive {
			get { return isActiveCheckBox.Checked; }
		}

		private bool IsVisible {
			get { return visibleCheckBox.Checked; }
		}

		private bool CalculateRateOfChange {
			get { return calculateRateOfChangeCheckBox.Checked; }
		}

		#endregion
		
		#region Methods
		/// <summary>
		/// Copies every field back. The Convert calls rely on OK/Apply being enabled only when the
		/// boxes they read are not pink.
		/// </summary>
		private void UpdateTransducer() {
			lock (mModuleManager.Items[0]) {
				mTransducer.BeginUpdate();

				mTransducer.ID = TransducerID;
				mTransducer.Name = TransducerName;
				mTransducer.GroupName = GroupName;
				mTransducer.Description = TransducerDescription;
				mTransducer.IsActive = IsActive;
				mTransducer.Visible = IsVisible;
				// An empty reference becomes 0.0, and an empty warning threshold becomes 1.0.
				mTransducer.Reference = Reference != string.Empty ? Convert.ToDouble(Reference) : 0.0;
				mTransducer.CalculateRateOfChange = CalculateRateOfChange;
				mTransducer.MeasurementType = MeasurementType;
				mTransducer.WarningThreshold = WarningThreshold != string.Empty ? Convert.ToDouble(WarningThreshold) : 1.0;
				mTransducer.AverageCount = Convert.ToInt32(averageCountTextBox.Text);

				// An empty limit box becomes null, meaning that side has no limit. Both sides are
				// passed in one call.
				mTransducer.SetAlarmLimits(LimitMinimum != string.Empty ? (double?) Convert.ToDouble(LimitMinimum) : null, LimitMaximum != string.Empty ? (double?) Convert.ToDouble(LimitMaximum) : null);

				// The array is rebuilt in list order from the Tag objects. Constants edited
				// through UpdateConstant are therefore the same instances that were changed in
				// place.
				if (mConstantsUpdated) {
					TransducerConstant[] constants = new TransducerConstant[constantListView.Items.Count];
					for (int index = 0; index < constants.Length; index++)
						constants[index] = (TransducerConstant)constantListView.Items[index].Tag;

					mTransducer.ExpressionConstants = constants;
					mConstantsUpdated = false;
				}

				if (mSensorReferencesUpdated) {
					TransducerConstant[] constants = new TransducerConstant[sensorReferenceListView.Items.Count];
					for (int index = 0; index < constants.Length; index++)
						constants[index] = (TransducerConstant)sensorReferenceListView.Items[index].Tag;

					mTransducer.SensorConstants = constants;
					mSensorReferencesUpdated = false;
				}
				if (mTransducerReferencesUpdated) {
					TransducerConstant[] constants = new TransducerConstant[transducerReferenceListView.Items.Count];
					for (int index = 0; index < constants.Length; index++)
						constants[index] = (TransducerConstant)transducerReferenceListView.Items[index].Tag;

					mTransducer.TransducerConstants = constants;
					mTransducerReferencesUpdated = false;
				}

				// Replaces the whole collection. A row is kept only when both its ID and
				// expression are non-empty, and both are trimmed. FixedID comes from the ReadOnly
				// state that OnLoad set on the ID box.
				if (mSubExpressionUpdated) {
					SubExpressionCollection newSubExpressions = new SubExpressionCollection();
					for (int i = 0; i < mDefaultSubExpressionCount; i++) {
						if (!string.IsNullOrEmpty(mSubExpressionIDTextBoxes[i].Text) && !string.IsNullOrEmpty(mSubExpressionTextBoxes[i].Text)) {
							newSubExpressions.Add(new SubExpression(mSubExpressionIDTextBoxes[i].Text.Trim(), mSubExpressionTextBoxes[i].Text.Trim(), (TransducerCompensationType)mSubExpressionCompensationTypeComboBoxes[i].SelectedItem, mSubExpressionIDTextBoxes[i].ReadOnly));
						}
					}
					mTransducer.SubExpressions = newSubExpressions;
					mSubExpressionUpdated = false;
				}

				// The comparison ignores case and surrounding spaces, so "a+b " against "A+B"
				// counts as unchanged and the Expression setter is not called.
				if (mTransducer.Expression.ToUpper().Trim() != Expression.ToUpper().Trim()) {
					mTransducer.Expression = Expression;
				}

				// A transducer not yet known to the manager is registered on its first Apply or
				// OK.
				if (!mTransducerManager.Items.Contains(mTransducer)) {
					mTransducerManager.AddItem(mTransducer);
				}

				// After EndUpdate the range and stored limits are read back and shown. Setting the
				// limit texts fires TextChanged again, which re-validates them.
				mTransducer.EndUpdate();

				rangeMinimumTextBox.Text = mTransducer.RangeMinimum.HasValue ? mTransducer.RangeMinimum.Value.ToString("F3") : "---";
				rangeMaximumTextBox.Text = mTransducer.RangeMaximum.HasValue ? mTransducer.RangeMaximum.Value.ToString("F3") : "---";
				limitMinimumTextBox.Text = mTransducer.AlarmLimitMinimum.HasValue ? mTransducer.AlarmLimitMinimum.Value.ToString("F3") : string.Empty;
				limitMaximumTextBox.Text = mTransducer.AlarmLimitMaximum.HasValue ? mTransducer.AlarmLimitMaximum.Value.ToString("F3") : string.Empty;
			}
		}

		/// <summary>
		/// The shown value is Current plus the stored Reference minus the reference typed in the
		/// box. For example, Current 2.0, Reference 0.5 and box "1.5" give 1.000. It is computed
		/// only while the reference box is not pink, so the Convert sees text that last parsed.
		/// </summary>
		private void UpdateStatistics() {
			if (mTransducer != null) {
				valueTextBox.Text = mTransducer.HasValue && referenceTextBox.BackColor == SystemColors.Window ? string.Format("{0:F3}", (mTransducer.Current + mTransducer.Reference) - Convert.ToDouble(referenceTextBox.Text)) : "---";
				// Infinite minimum or maximum values are shown as "---".
				statisticsMinimumTextBox.Text = !double.IsInfinity(mTransducer.Minimum) ? mTransducer.Minimum.ToString("F3") : "---";
				statisticsMaximumTextBox.Text = !double.IsInfinity(mTransducer.Maximum) ? mTransducer.Maximum.ToString("F3") : "---";
			}
		}

		/// <summary>
		/// Each constant's Tag keeps the object itself, so later edits reach it. Selecting index 0
		/// raises SelectedIndexChanged, which fills that list's name/value boxes.
		/// </summary>
		private void PopulateConstantListView(TransducerConstant[] constants, ListView listView, bool selectFirstItem) {
			listView.Items.Clear();
			foreach (TransducerConstant constant in constants) {
				ListViewItem item = new ListViewItem(new string[] { constant.Name, constant.Value.ToString("G") });
				item.Tag = constant;
				listView.Items.Add(item);
			}
			if (selectFirstItem && listView.Items.Count > 0)
				listView.SelectedIndices.Add(0);
		}

		/// <summary>
		/// Lists one "date - value" line per history entry whose name matches ignoring case.
		/// </summary>
		private void PopulateTransducerConstantHistory(TextBox textBox, string name) {
			textBox.Clear();
			foreach (TransducerConstantHistoryEntry entry in mTransducer.TransducerConstantHistory) {
				if (entry.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
					textBox.AppendText(string.Format("{0} - {1}\r\n", entry.CreateDateTime, entry.Value.ToString("G")));
			}
		}

		/// <summary>
		/// If a constant with this name already exists (ignoring case), its object is changed in
		/// place and a history entry stamped with the current time is added to the transducer at
		/// once. A new name instead appends a new item with no history entry. For example, "gain"
		/// matching an existing "Gain" updates "Gain" and keeps that spelling.
		/// </summary>
		private void UpdateConstant(string name, double value, ListView listView) {
			ListViewItem item = GetConstantListViewItem(name, listView);
			if (item != null) {
				item.SubItems[1].Text = value.ToString("G");
				TransducerConstant constant = (TransducerConstant)item.Tag;
				constant.Value = value;
				mTransducer.TransducerConstantHistory.Add(new TransducerConstantHistoryEntry(constant.Name, constant.Value, DateTime.Now));
			} else {
				item = new ListViewItem(new string[] { name, value.ToString("G") });
				item.Tag = new TransducerConstant(name, value);
				listView.Items.Add(item);
			}
		}

		/// <summary>
		/// Acts only on the expression constant list.
		/// </summary>
		private void DeleteConstant(string name) {
			ListViewItem item = GetConstantListViewItem(name, constantListView);
			if (item != null)
				constantListView.Items.Remove(item);
		}

		/// <summary>
		/// Linear search that returns the first item whose constant name matches ignoring case, or
		/// null.
		/// </summary>
		private ListViewItem GetConstantListViewItem(string name, ListView listView) {
			ListViewItem item = null;
			foreach (ListViewItem lvItem in listView.Items) {
				if (((TransducerConstant)lvItem.Tag).Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)) {
					item = lvItem;
					break;
				}
			}
			return item;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Data sources are bound before any selection is set, so the selections below find their
		/// items. Many of the Text assignments that follow fire inputTextBox_TextChanged, which
		/// validates each loaded value and sets the initial OK/Apply state.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			measurementTypeComboBox.DataSource = Enum.GetNames(typeof(MeasurementType));

			foreach (ComboBox cb in mSubExpressionCompensationTypeComboBoxes) {
				cb.DataSource = Enum.GetValues(typeof(TransducerCompensationType));
			}

			// The leading empty entry lets a transducer stay without a group.
			groupComboBox.Items.Add(string.Empty);
			foreach (TransducerGroup group in mTransducerManager.Groups)
				groupComboBox.Items.Add(group.Name);
			groupComboBox.Enabled = mTransducerManager.Groups.Count > 0;
			groupComboBox.SelectedItem = mTransducer.GroupName;

			idTextBox.Text = mTransducer.ID;
			idTextBox.Select();

			nameTextBox.Text = mTransducer.Name != null ? mTransducer.Name : string.Empty;
			descriptionTextBox.Text = mTransducer.Description;
			isActiveCheckBox.Checked = mTransducer.IsActive;
			visibleCheckBox.Checked = mTransducer.Visible;
			calculateRateOfChangeCheckBox.Checked = mTransducer.CalculateRateOfChange;
			measurementTypeComboBox.SelectedItem = mTransducer.MeasurementType.ToString();
			referenceTextBox.Text = mTransducer.Reference.ToString("F3");

			// The expression constant list starts with nothing selected. Both reference lists
			// preselect their first item, so their value and history boxes start filled.
			PopulateConstantListView(mTransducer.ExpressionConstants, constantListView, false);
			PopulateConstantListView(mTransducer.TransducerConstants, transducerReferenceListView, true);
			PopulateConstantListView(mTransducer.SensorConstants, sensorReferenceListView, true);

			// When the transducer has sub-expressions, these assignments raise the row TextChanged
			// handlers, which set mSubExpressionUpdated. The rows are then rebuilt on the next
			// Apply even without user edits. Fixed-ID rows get read-only IDs, a Control background
			// and a disabled compensation combo.
			for (int i = 0; i < mTransducer.SubExpressions.Count; i++) {
				mSubExpressionIDTextBoxes[i].Text = mTransducer.SubExpressions[i].ID;
				mSubExpressionIDTextBoxes[i].ReadOnly = mTransducer.SubExpressions[i].FixedID;
				mSubExpressionIDTextBoxes[i].BackColor = mTransducer.SubExpressions[i].FixedID ? SystemColors.Control : SystemColors.Window;
				mSubExpressionTextBoxes[i].Text = mTransducer.SubExpressions[i].Expression;
				mSubExpressionCompensationTypeComboBoxes[i].SelectedItem = mTransducer.SubExpressions[i].CompensationType;
				mSubExpressionCompensationTypeComboBoxes[i].Enabled = !mTransducer.SubExpressions[i].FixedID;
			}

			expressionTextBox.Text = mTransducer.Expression;
			expressionInvalidLabel.ForeColor = mTransducer.ExpressionIsValid ? System.Drawing.Color.Black : System.Drawing.Color.Red;
			expressionInvalidLabel.Text = mTransducer.ExpressionIsValid ? "Expression is valid" : string.Format("{0}", mTransducer.ExpressionStatus);

			limitMinimumTextBox.Text = mTransducer.AlarmLimitMinimum.HasValue ? mTransducer.AlarmLimitMinimum.Value.ToString("F3") : string.Empty;
			limitMaximumTextBox.Text = mTransducer.AlarmLimitMaximum.HasValue ? mTransducer.AlarmLimitMaximum.Value.ToString("F3") : string.Empty;

			warningThresholdTextBox.Text = mTransducer.WarningThreshold.ToString("F2");
			averageCountTextBox.Text = mTransducer.AverageCount.ToString();

			rangeMinimumTextBox.Text = mTransducer.RangeMinimum.HasValue ? mTransducer.RangeMinimum.Value.ToString("F3") : "---";
			rangeMaximumTextBox.Text = mTransducer.RangeMaximum.HasValue ? mTransducer.RangeMaximum.Value.ToString("F3") : "---";

			// Fills the statistics once without waiting for the first timer tick.
			UpdateStatistics();
		}

		/// <summary>
		/// On touch screens tooltips are turned off and each editable box opens on-screen input
		/// when clicked. Otherwise the boxes keep normal keyboard entry.
		/// </summary>
		protected override void ConfigureForInputDevice(bool touchScreenEnabled) {
			toolTip.Active = !touchScreenEnabled;
			if (touchScreenEnabled) {
				EventHandler handler = new EventHandler(inputTextBox_Click);
				idTextBox.Click += handler;
				nameTextBox.Click += handler;
				descriptionTextBox.Click += handler;
				expressionTextBox.Click += handler;
				referenceTextBox.Click += handler;
				limitMinimumTextBox.Click += handler;
				limitMaximumTextBox.Click += handler;
				warningThresholdTextBox.Click += handler;
				averageCountTextBox.Click += handler;
				constantNameTextBox.Click += handler;
				constantValueTextBox.Click += handler;
				sensorReferenceValueTextBox.Click += handler;
				transducerReferenceValueTextBox.Click += handler;

				for (int i = 0; i < mDefaultSubExpressionCount; i++) {
					mSubExpressionIDTextBoxes[i].Click += handler;
					mSubExpressionTextBoxes[i].Click += handler;
				}
			}
		}

		/// <summary>
		/// Stops the refresh timer so it no longer updates controls after closing.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			base.OnFormClosing(e);
			mUpdateTimer.Stop();
		}

		private void mUpdateTimer_Tick(object sender, EventArgs e) {
			UpdateStatistics();
		}

		/// <summary>
		/// Free-text fields get the on-screen keyboard and numeric fields get the keypad. The
		/// average count uses the keypad with both flags false, unlike the other numeric fields. A
		/// null or unchanged result leaves the box alone.
		/// </summary>
		private void inputTextBox_Click(object sender, EventArgs e) {
			TextBox textBox = (TextBox) sender;
			string text = null;

			if (sender == idTextBox || Array.IndexOf(mSubExpressionIDTextBoxes, textBox) > -1 || Array.IndexOf(mSubExpressionTextBoxes, textBox) > -1 || sender == nameTextBox || sender == descriptionTextBox || sender == expressionTextBox || sender == constantNameTextBox) {
				text = Sensomatic3000.ShowKeyboard(textBox);
			} else if (sender == limitMaximumTextBox || sender == limitMinimumTextBox || sender == referenceTextBox || sender == warningThresholdTextBox || sender == constantValueTextBox || sender == sensorReferenceValueTextBox || sender == transducerReferenceValueTextBox) {
				text = Sensomatic3000.ShowKeypad(textBox, true, true);
			} else if (sender == averageCountTextBox) {
				text = Sensomatic3000.ShowKeypad(textBox, false, false);
			}

			if (text != null && text != textBox.Text) {
				textBox.Text = text;
				// The shown range belongs to the last applied expression, so the range group stays
				// disabled until applyButton_Click re-enables it from ExpressionIsValid.
				if (sender == expressionTextBox)
					rangeGroupBox.Enabled = false;
			}
		}	

		/// <summary>
		/// Every check signals failure by throwing, including FormatException and OverflowException
		/// from Convert. The catch turns the box pink, and a normal exit turns it Window. The
		/// button states below are then recomputed from all box colours.
		/// </summary>
		private void inputTextBox_TextChanged(object sender, EventArgs e) {
			TextBox textBox = (TextBox) sender;

			try {
				// The sensor ID, constant names and sub-expression IDs share the uniqueness rules.
				// They may not name another transducer or an FBG sensor on the first module. Only
				// the sensor ID may not be empty.
				if (sender == idTextBox || sender == constantNameTextBox || Array.IndexOf(mSubExpressionIDTextBoxes, textBox) > -1) {
					if (sender == idTextBox && textBox.Text == string.Empty)
						throw new Exception("Sensor name must not be empty.");
					else if (mTransducerManager.GetTransducer(textBox.Text) != mTransducer && mTransducerManager.Contains(textBox.Text))
						throw new Exception("Sensor name must be unique.");
					else if (mModuleManager.Items[0].Sensors[textBox.Text] != null)
						throw new Exception("Sensor name cannot be the same as existing FBG.");
				} else if (sender == expressionTextBox) {
					if (textBox.Text == string.Empty)
						throw new Exception("Sensor expression must not be empty.");
				} else if (sender == warningThresholdTextBox) {
					// Both 0.0 and 1.0 themselves turn the box pink; only values strictly between
					// them pass.
					double warningThreshold = Convert.ToDouble(textBox.Text);
					if (warningThreshold <= 0.0 || warningThreshold >= 1.0)
						throw new Exception("Sensor warning threshold must be between 0.0 and 1.0 inclusive.");
				} else if (sender == referenceTextBox) {
					// Only parsing matters, and empty text fails to parse.
					Convert.ToDouble(textBox.Text);
				} else if(sender == constantValueTextBox || sender == sensorReferenceValueTextBox || sender == transducerReferenceValueTextBox) {
					// Constant and reference values may be left empty without turning pink.
					if(!string.IsNullOrEmpty(textBox.Text))
						Convert.ToDouble(textBox.Text);
				} else if (sender == averageCountTextBox) {
					// ToUInt32 rejects empty, negative and fractional text. For example, "-1"
					// overflows and "2.5" fails to parse, and zero is rejected explicitly.
					if (Convert.ToUInt32(textBox.Text) == 0.0)
						throw new Exception("Count must be greater than zero.");
				} else if (textBox.Text != string.Empty) {
					Convert.ToDouble(textBox.Text);
					if ((sender == limitMinimumTextBox && limitMaximumTextBox.Text != string.Empty && limitMaximumTextBox.BackColor == SystemColors.Window && Convert.ToDouble(limitMinimumTextBox.Text) > Convert.ToDouble(limitMaximumTextBox.Text)) || (sender == limitMaximumTextBox && limitMinimumTextBox.Text != string.Empty && limitMinimumTextBox.BackColor == SystemColors.Window && Convert.ToDouble(limitMinimumTextBox.Text) > Convert.ToDouble(limitMaximumTextBox.Text))) {
						limitMaximumErrorLabel.Visible = sender == limitMaximumTextBox && Convert.ToDouble(limitMinimumTextBox.Text) > Convert.ToDouble(limitMaximumTextBox.Text);
						limitMinimumErrorLabel.Visible = sender == limitMinimumTextBox && Convert.ToDouble(limitMinimumTextBox.Text) > Convert.ToDouble(limitMaximumTextBox.Text);
						throw new Exception("Sensor limit minimum must be less than limit maximum.");
					}
				}
				textBox.BackColor = SystemColors.Window;
				// A valid edit on one limit clears the partner's pink, because a min > max
				// conflict can be settled from either box. A partner holding non-numeric text stays pink.
				double partnerLimit;
				if (sender == limitMinimumTextBox && (limitMaximumTextBox.Text == string.Empty || double.TryParse(limitMaximumTextBox.Text, out partnerLimit))) {
					limitMaximumTextBox.BackColor = SystemColors.Window;
				}
				if (sender == limitMaximumTextBox && (limitMinimumTextBox.Text == string.Empty || double.TryParse(limitMinimumTextBox.Text, out partnerLimit))) {
					limitMinimumTextBox.BackColor = SystemColors.Window;
				}
				limitMaximumErrorLabel.Visible = false;
				limitMinimumErrorLabel.Visible = false;
			} catch {
				textBox.BackColor = Color.Pink;
			}

			// Any edit to a sub-expression ID marks the rows for rebuilding, even when the new ID
			// is pink.
			if (Array.IndexOf(mSubExpressionIDTextBoxes, textBox) > -1) {
				mSubExpressionUpdated = true;
			}

			// Update needs a valid name and value. Delete needs a valid name that already exists
			// in the list.
			constantUpdateButton.Enabled =
				!string.IsNullOrEmpty(constantNameTextBox.Text) &&
				!string.IsNullOrEmpty(constantValueTextBox.Text) &&
				constantNameTextBox.BackColor == SystemColors.Window &&
				constantValueTextBox.BackColor == SystemColors.Window;
			constantDeleteButton.Enabled =
				constantNameTextBox.BackColor == SystemColors.Window &&
				!string.IsNullOrEmpty(constantNameTextBox.Text) &&
				GetConstantListViewItem(constantNameTextBox.Text, constantListView) != null;

			// The reference name boxes are read-only and are filled only by list selection, so an
			// update targets an existing entry.
			transducerReferenceUpdateButton.Enabled =
				!string.IsNullOrEmpty(transducerReferenceNameTextBox.Text) &&
				!string.IsNullOrEmpty(transducerReferenceValueTextBox.Text) &&
				transducerReferenceValueTextBox.BackColor == SystemColors.Window;

			sensorReferenceUpdateButton.Enabled =
				!string.IsNullOrEmpty(sensorReferenceNameTextBox.Text) &&
				!string.IsNullOrEmpty(sensorReferenceValueTextBox.Text) &&
				sensorReferenceValueTextBox.BackColor == SystemColors.Window;

			// Sub-expression IDs are tested for "not pink" rather than "Window" because fixed-ID
			// rows carry a Control background. Limits may be empty but must not be pink. Name and
			// description do not affect the result.
			bool valid =
				!string.IsNullOrEmpty(idTextBox.Text) &&
				idTextBox.BackColor == SystemColors.Window &&
				subExpression1IDTextBox.BackColor != Color.Pink &&
				subExpression2IDTextBox.BackColor != Color.Pink &&
				subExpression3IDTextBox.BackColor != Color.Pink &&
				!string.IsNullOrEmpty(warningThresholdTextBox.Text) &&
				warningThresholdTextBox.BackColor == SystemColors.Window &&
				!string.IsNullOrEmpty(referenceTextBox.Text) &&
				referenceTextBox.BackColor == SystemColors.Window &&
				limitMinimumTextBox.BackColor == SystemColors.Window &&
				limitMaximumTextBox.BackColor == SystemColors.Window &&
				!string.IsNullOrEmpty(averageCountTextBox.Text) &&
				averageCountTextBox.BackColor == SystemColors.Window &&
				!string.IsNullOrEmpty(expressionTextBox.Text) &&
				expressionTextBox.BackColor == SystemColors.Window;

			okButton.Enabled = valid;
			applyButton.Enabled = valid;
		}

		/// <summary>
		/// Reformats valid, non-empty input when focus leaves. The average count is normalised
		/// through double ("007" becomes "7"). Reference and threshold use two decimals ("0.5"
		/// becomes "0.50"). Constant values use "G". The other boxes use three decimals ("2"
		/// becomes "2.000"). Each rewrite fires TextChanged again.
		/// </summary>
		private void inputTextBox_Leave(object sender, EventArgs e) {
			TextBox textBox = (TextBox) sender;
			if(textBox.BackColor == SystemColors.Window && textBox.Text != string.Empty) {
				if(sender == averageCountTextBox)
					textBox.Text = Convert.ToDouble(textBox.Text).ToString();
				else if(sender == referenceTextBox || sender == warningThresholdTextBox)
					textBox.Text = Convert.ToDouble(textBox.Text).ToString("F2");
				else if(sender == constantValueTextBox)
					textBox.Text = Convert.ToDouble(textBox.Text).ToString("G");
				else
					textBox.Text = Convert.ToDouble(textBox.Text).ToString("F3");
			}
		}

		/// <summary>
		/// Copies the displayed text. When a range side shows "---", that text fails to parse and
		/// the matching limit box turns pink.
		/// </summary>
		private void rangeToLimitsButton_Click(object sender, EventArgs e) {
			limitMinimumTextBox.Text = rangeMinimumTextBox.Text;
			limitMaximumTextBox.Text = rangeMaximumTextBox.Text;
		}
		
		/// <summary>
		/// Writes the changes back, then shows the new expression status and enables the range
		/// group only for a valid expression.
		/// </summary>
		private void applyButton_Click(object sender, EventArgs e) {
			UpdateTransducer();
			rangeGroupBox.Enabled = mTransducer.ExpressionIsValid;
			expressionInvalidLabel.ForeColor = mTransducer.ExpressionIsValid ? System.Drawing.Color.Black : System.Drawing.Color.Red;
			expressionInvalidLabel.Text = mTransducer.ExpressionIsValid ? "Expression is valid" : string.Format("{0}", mTransducer.ExpressionStatus);
		}

		/// <summary>
		/// The designer gives this button DialogResult.OK, so the form closes after the write-back.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e) {
			UpdateTransducer();
		}

		private void mTransducer_TransducerUpdated(object sender, TransducerEventArgs e) {
			UpdateStatistics();
		}
		
		/// <summary>
		/// Clears the shown minimum and maximum at once instead of waiting for the next tick.
		/// </summary>
		private void statisticsResetButton_Click(object sender, EventArgs e) {
			mTransducer.ResetStatistics(true);
			statisticsMinimumTextBox.Text = "---";
			statisticsMaximumTextBox.Text = "---";
		}

		/// <summary>
		/// Chooses the bounds and decimal places passed to IncrementTextBoxValue for each numeric
		/// box. The key press is suppressed when the helper returns true.
		/// </summary>
		private void inputTextBox_KeyDown(object sender, KeyEventArgs e) {
			TextBox textBox = (TextBox) sender;
			double valueMinimum = 0.0;
			double valueMaximum = 0.0;
			byte decimalPlaces = 0;

			if (sender == warningThresholdTextBox) {
				valueMinimum = 0.5;
				valueMaximum = 1.0;
				decimalPlaces = 2;
			} 

			if (sender == constantValueTextBox || sender == sensorReferenceValueTextBox || sender == transducerReferenceValueTextBox) {
				valueMinimum = double.NegativeInfinity;
				valueMaximum = double.PositiveInfinity;

				// For constant and reference values, the decimal places are counted from the
				// current text after the culture's currency decimal separator. For example, with
				// "." the text "1.250" gives 5 - 1 - 1 = 3.
				int i = textBox.Text.IndexOf(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
				decimalPlaces = (byte) (i > -1 ? textBox.Text.Length - i - 1 : 0);
			}

			if (sender == referenceTextBox) {
				valueMinimum = double.NegativeInfinity;
				valueMaximum = double.PositiveInfinity;
				decimalPlaces = 2;
			} else if (sender == averageCountTextBox) {
				valueMinimum = 1.0;
				valueMaximum = (double) int.MaxValue;
				decimalPlaces = 0;
			} else if (sender == limitMinimumTextBox) {
				// The limits are bounded by the stored transducer values, not the box texts. The
				// low end of the minimum is the range minimum when the range is valid. Its high
				// end is the stored maximum limit, else the range maximum, else +infinity.
				valueMinimum = mTransducer.RangeIsValid ? mTransducer.RangeMinimum.Value : double.NegativeInfinity;
				valueMaximum = mTransducer.AlarmLimitMaximum.HasValue ? mTransducer.AlarmLimitMaximum.Value : mTransducer.RangeIsValid ? mTransducer.RangeMaximum.Value : double.PositiveInfinity;
				decimalPlaces = 3;
			} else if (sender == limitMaximumTextBox) {
				// The maximum limit mirrors the minimum: its low end is the stored minimum limit,
				// else the range minimum, and its high end is the range maximum when valid.
				valueMinimum = mTransducer.AlarmLimitMinimum.HasValue ? mTransducer.AlarmLimitMinimum.Value : mTransducer.RangeIsValid ? mTransducer.RangeMinimum.Value : double.NegativeInfinity;
				valueMaximum = mTransducer.RangeIsValid ? mTransducer.RangeMaximum.Value : double.PositiveInfinity;
				decimalPlaces = 3;
			}

			e.SuppressKeyPress = Sensomatic3000.IncrementTextBoxValue((TextBox) sender, e.KeyData, valueMinimum, valueMaximum, decimalPlaces);
		}

		/// <summary>
		/// Puts Current plus Reference into the box, so UpdateStatistics shows about zero. For
		/// example, Current 1.2 and Reference 0.3 give "1.50" and a value of 0.000, up to the
		/// two-decimal rounding.
		/// </summary>
		private void referenceButton_Click(object sender, EventArgs e) {
			if (mTransducer.HasValue)
				referenceTextBox.Text = string.Format("{0:F2}", mTransducer.Current + mTransducer.Reference);
			else
				referenceTextBox.Text = "0.0";
		}
			
		/// <summary>
		/// Update is enabled only for a value that parses. After either action the selection and
		/// edit boxes are cleared, and the list is marked for copying back.
		/// </summary>
		private void constantButton_Click(object sender, EventArgs e) {
			if (sender == constantUpdateButton) {
				UpdateConstant(constantNameTextBox.Text, Convert.ToDouble(constantValueTextBox.Text), constantListView);
			} else if (sender == constantDeleteButton) {
				DeleteConstant(constantNameTextBox.Text);
			}

			constantListView.SelectedItems.Clear();
			constantNameTextBox.Clear();
			constantValueTextBox.Clear();
			mConstantsUpdated = true;
		}

		/// <summary>
		/// Selecting a constant loads it for editing. Losing the selection clears both boxes, which
		/// fires TextChanged and recomputes the button states.
		/// </summary>
		private void constantListView_SelectedIndexChanged(object sender, EventArgs e) {
			if (constantListView.SelectedItems.Count > 0) {
				TransducerConstant selectedConstant = (TransducerConstant)constantListView.SelectedItems[0].Tag;
				constantNameTextBox.Text = selectedConstant.Name;
				constantValueTextBox.Text = selectedConstant.Value.ToString("G");
			} else {
				constantNameTextBox.Clear();
				constantValueTextBox.Clear();
			}
		}

		/// <summary>
		/// Also shows the stored history for the selected name.
		/// </summary>
		private void sensorReferenceListView_SelectedIndexChanged(object sender, EventArgs e) {
			if (sensorReferenceListView.SelectedItems.Count > 0) {
				TransducerConstant selectedConstant = (TransducerConstant)sensorReferenceListView.SelectedItems[0].Tag;
				sensorReferenceNameTextBox.Text = selectedConstant.Name;
				sensorReferenceValueTextBox.Text = selectedConstant.Value.ToString("G");
				PopulateTransducerConstantHistory(sensorReferenceHistoryTextBox, selectedConstant.Name);
			} else {
				sensorReferenceNameTextBox.Clear();
				sensorReferenceValueTextBox.Clear();
				sensorReferenceHistoryTextBox.Clear();
			}
		}

		private void transducerReferenceListView_SelectedIndexChanged(object sender, EventArgs e) {
			if (transducerReferenceListView.SelectedItems.Count > 0) {
				TransducerConstant selectedConstant = (TransducerConstant)transducerReferenceListView.SelectedItems[0].Tag;
				transducerReferenceNameTextBox.Text = selectedConstant.Name;
				transducerReferenceValueTextBox.Text = selectedConstant.Value.ToString("G");
				PopulateTransducerConstantHistory(transducerReferenceHistoryTextBox, selectedConstant.Name);
			} else {
				transducerReferenceNameTextBox.Clear();
				transducerReferenceValueTextBox.Clear();
				transducerReferenceHistoryTextBox.Clear();
			}
		}

		/// <summary>
		/// Wired to all three sub-expression text boxes, not only the first.
		/// </summary>
		private void subExpression1TextBox_TextChanged(object sender, EventArgs e) {
			mSubExpressionUpdated = true;
		}

		/// <summary>
		/// Shared by all three compensation combos.
		/// </summary>
		private void subExpressionCompensationTypeComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			mSubExpressionUpdated = true;
		}

		/// <summary>
		/// When rate of change is checked, the warning threshold controls are disabled, but their
		/// text still counts toward the OK/Apply check.
		/// </summary>
		private void calculateRateOfChangeCheckBox_CheckedChanged(object sender, EventArgs e) {
			warningThresholdLimitsLabel.Enabled = !calculateRateOfChangeCheckBox.Checked;
			warningThresholdLabel.Enabled = !calculateRateOfChangeCheckBox.Checked;
			warningThresholdTextBox.Enabled = !calculateRateOfChangeCheckBox.Checked;
		}

		/// <summary>
		/// The name boxes are filled only from list selection, so the lookup after UpdateConstant
		/// finds the item. The history box is refilled so the entry UpdateConstant just added
		/// appears immediately. That entry is already stored on the transducer before Apply or OK.
		/// </summary>
		private void referenceUpdateButton_Click(object sender, EventArgs e) {
			if (sender == sensorReferenceUpdateButton) {
				UpdateConstant(sensorReferenceNameTextBox.Text, Convert.ToDouble(sensorReferenceValueTextBox.Text), sensorReferenceListView);
				TransducerConstant selectedConstant = (TransducerConstant)GetConstantListViewItem(sensorReferenceNameTextBox.Text, sensorReferenceListView).Tag;
				PopulateTransducerConstantHistory(sensorReferenceHistoryTextBox, selectedConstant.Name);
				mSensorReferencesUpdated = true;
			} else if (sender == transducerReferenceUpdateButton) {
				UpdateConstant(transducerReferenceNameTextBox.Text, Convert.ToDouble(transducerReferenceValueTextBox.Text), transducerReferenceListView);
				TransducerConstant selectedConstant = (TransducerConstant)GetConstantListViewItem(transducerReferenceNameTextBox.Text, transducerReferenceListView).Tag;
				PopulateTransducerConstantHistory(transducerReferenceHistoryTextBox, selectedConstant.Name);
				mTransducerReferencesUpdated = true;
			}
		}
		#endregion
	}
}
