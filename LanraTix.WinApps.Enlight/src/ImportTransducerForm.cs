using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using LanraTix.Instrumentation;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Import;
using LanraTix.Instrumentation.Module.Transducers;
using LanraTix.WinApps.Enlight.Controls;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Dialog that turns a SensorTemplate into a Transducer. Control background colours carry the
    /// validation state, and ConfigureControls reads them back to enable OK.
    /// </summary>
    public class ImportTransducerForm : EnlightFormBase
    {
        #region Constructors

        private ImportTransducerForm(bool touchScreenEnabled) : base(touchScreenEnabled)
        {
            InitializeComponent();
            mModuleManager = ModuleManager.GetInstance();
            mTransducerManager = TransducerManager.GetInstance();

            // Array index i maps to the designer control numbered i + 1, so template item i always
            // uses row i + 1.
            subExpressionLabels[0] = internalSensor1Label;
            subExpressionLabels[1] = internalSensor2Label;
            subExpressionLabels[2] = internalSensor3Label;

            subExpressionTextBoxes[0] = internalSensor1TextBox;
            subExpressionTextBoxes[1] = internalSensor2TextBox;
            subExpressionTextBoxes[2] = internalSensor3TextBox;

            subExpressionTypeLabels[0] = internalSensor1CompensationLabel;
            subExpressionTypeLabels[1] = internalSensor2CompensationLabel;
            subExpressionTypeLabels[2] = internalSensor3CompensationLabel;

            constantLabels[0]  = constant1Label;
            constantLabels[1]  = constant2Label;
            constantLabels[2]  = constant3Label;
            constantLabels[3]  = constant4Label;
            constantLabels[4]  = constant5Label;
            constantLabels[5]  = constant6Label;
            constantLabels[6]  = constant7Label;
            constantLabels[7]  = constant8Label;
            constantLabels[8]  = constant9Label;
            constantLabels[9]  = constant10Label;
            constantLabels[10] = constant11Label;
            constantLabels[11] = constant12Label;

            constantTextBoxes[0]  = constant1TextBox;
            constantTextBoxes[1]  = constant2TextBox;
            constantTextBoxes[2]  = constant3TextBox;
            constantTextBoxes[3]  = constant4TextBox;
            constantTextBoxes[4]  = constant5TextBox;
            constantTextBoxes[5]  = constant6TextBox;
            constantTextBoxes[6]  = constant7TextBox;
            constantTextBoxes[7]  = constant8TextBox;
            constantTextBoxes[8]  = constant9TextBox;
            constantTextBoxes[9]  = constant10TextBox;
            constantTextBoxes[10] = constant11TextBox;
            constantTextBoxes[11] = constant12TextBox;

            fbgLabels[0] = fbg1Label;
            fbgLabels[1] = fbg2Label;
            fbgLabels[2] = fbg3Label;
            fbgLabels[3] = fbg4Label;

            fbgDescriptionLabels[0] = fbg1DescriptionLabel;
            fbgDescriptionLabels[1] = fbg2DescriptionLabel;
            fbgDescriptionLabels[2] = fbg3DescriptionLabel;
            fbgDescriptionLabels[3] = fbg4DescriptionLabel;

            fbgComboBoxes[0] = fbg1ComboBox;
            fbgComboBoxes[1] = fbg2ComboBox;
            fbgComboBoxes[2] = fbg3ComboBox;
            fbgComboBoxes[3] = fbg4ComboBox;

            portComboBoxes[0] = port1ComboBox;
            portComboBoxes[1] = port2ComboBox;
            portComboBoxes[2] = port3ComboBox;
            portComboBoxes[3] = port4ComboBox;

            sensorLabels[0] = sensor1Label;
            sensorLabels[1] = sensor2Label;
            sensorLabels[2] = sensor3Label;
            sensorLabels[3] = sensor4Label;

            sensorComboBoxes[0] = sensor1ComboBox;
            sensorComboBoxes[1] = sensor2ComboBox;
            sensorComboBoxes[2] = sensor3ComboBox;
            sensorComboBoxes[3] = sensor4ComboBox;

            sensorTypeLabels[0] = sensor1TypeLabel;
            sensorTypeLabels[1] = sensor2TypeLabel;
            sensorTypeLabels[2] = sensor3TypeLabel;
            sensorTypeLabels[3] = sensor4TypeLabel;
        }

        public ImportTransducerForm(SensorTemplate sensorGroupDefinition, bool touchScreenEnabled) : this(touchScreenEnabled)
        {
            mSensorTemplate = sensorGroupDefinition;
        }

        #endregion

        #region Private Properties

        private string ID
        {
            get
            {
                // Spaces become underscores, so "strain gauge" is stored as "strain_gauge". The
                // name checks in inputTextBox_TextChanged test the name after this
                // replacement.
                return string.IsNullOrEmpty(idTextBox.Text) ? string.Empty : idTextBox.Text.Replace(" ", "_");
            }
        }

        #endregion

        #region Private Methods

        private LanraTix.Instrumentation.Module.Transducers.Transducer CreateSensor(LanraTix.Instrumentation.Module.Import.SensorTemplate sensorGroupDefinition)
        {
            LanraTix.Instrumentation.Module.Transducers.Transducer mTransducer;
            mTransducer                        = new LanraTix.Instrumentation.Module.Transducers.Transducer();
            mTransducer.ID                     = ID;
            mTransducer.MeasurementType        = sensorGroupDefinition.MeasurementType;
            mTransducer.Expression             = UpdateExpression(sensorGroupDefinition.Expression);
            mTransducer.ExpressionConstants    = GetConstants();

            return mTransducer;
        }

        private TransducerConstant[] GetConstants()
        {
            TransducerConstant[] constants = new TransducerConstant[mSensorTemplate.Constants.Count];
            for (int i = 0; i < mSensorTemplate.Constants.Count; i++)
            {
                // Constants are read positionally: template constant i takes the value in text box
                // i, parsed with the current culture.
                constants[i] = new TransducerConstant(mSensorTemplate.Constants[i].Name, Convert.ToDouble(constantTextBoxes[i].Text.Replace(" ", "")));
            }
            return constants;
        }

        /// <summary>
        /// Plain substring replacement: peaks first, then external sensors, each applied to the
        /// result of the previous one. For example, peak ID "P1" with alias "FBG_3" turns "P1*2"
        /// into "FBG_3*2". Rows still showing the placeholder string fail the type test and keep
        /// their template ID.
        /// </summary>
        private string UpdateExpression(string expression)
        {
            for (int i = 0; i < mSensorTemplate.Peaks.Count; i++)
            {
                if (fbgComboBoxes[i].SelectedItem is DortevikSensorBase)
                    expression = expression.Replace(mSensorTemplate.Peaks[i].ID, ((DortevikSensorBase)fbgComboBoxes[i].SelectedItem).Alias);
            }

            for (int i = 0; i < mSensorTemplate.ExternallSensors.Count; i++)
            {
                if (sensorComboBoxes[i].SelectedItem is Transducer)
                    expression = expression.Replace(mSensorTemplate.ExternallSensors[i].ID, ((Transducer)sensorComboBoxes[i].SelectedItem).ID);
            }

            return expression;
        }

        private void ConfigureControls()
        {
            // OK needs a non-empty ID whose box shows the valid colour and no pink constant box.
            // Every enabled FBG or sensor row must also hold a real object, since the placeholder
            // strings fail the type tests. Disabled rows are ignored.
            okButton.Enabled = ((ID != string.Empty) && (idTextBox.BackColor == SystemColors.Window) &&
                                (constant1TextBox.BackColor  != Color.Pink) &&
                                (constant2TextBox.BackColor  != Color.Pink) &&
                                (constant3TextBox.BackColor  != Color.Pink) &&
                                (constant4TextBox.BackColor  != Color.Pink) &&
                                (constant5TextBox.BackColor  != Color.Pink) &&
                                (constant6TextBox.BackColor  != Color.Pink) &&
                                (constant7TextBox.BackColor  != Color.Pink) &&
                                (constant8TextBox.BackColor  != Color.Pink) &&
                                (constant9TextBox.BackColor  != Color.Pink) &&
                                (constant10TextBox.BackColor != Color.Pink) &&
                                (constant11TextBox.BackColor != Color.Pink) &&
                                (constant12TextBox.BackColor != Color.Pink)) &&
                               ((!fbg1ComboBox.Enabled || fbg1ComboBox.SelectedItem is DortevikSensorBase) &&
                                (!fbg2ComboBox.Enabled || fbg2ComboBox.SelectedItem is DortevikSensorBase) &&
                                (!fbg3ComboBox.Enabled || fbg3ComboBox.SelectedItem is DortevikSensorBase) &&
                                (!fbg4ComboBox.Enabled || fbg4ComboBox.SelectedItem is DortevikSensorBase)) &&
                               ((!sensor1ComboBox.Enabled || sensor1ComboBox.SelectedItem is Transducer) &&
                                (!sensor2ComboBox.Enabled || sensor2ComboBox.SelectedItem is Transducer) &&
                                (!sensor3ComboBox.Enabled || sensor3ComboBox.SelectedItem is Transducer) &&
                                (!sensor4ComboBox.Enabled || sensor4ComboBox.SelectedItem is Transducer));
        }

        #endregion

        #region Protected Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Text = string.Format(" Create {0} Sensor", mSensorTemplate.Model);

            idTextBox.Select();
            modelTextBox.Text            = mSensorTemplate.Model;
            descriptionTextBox.Text      = mSensorTemplate.Description;
            expressionTextBox.Text       = mSensorTemplate.Expression;
            expressionTypeLabel.Text     = string.Format("( {0} )", mSensorTemplate.MeasurementType);

            // All rows start disabled or greyed in the designer; only rows the template uses are
            // labelled and enabled here.
            for (int i = 0; i < mSensorTemplate.SubExpressions.Count; i++)
            {
                subExpressionLabels[i].Text       = mSensorTemplate.SubExpressions[i].ID + ":";
                subExpressionLabels[i].ForeColor  = SystemColors.ControlText;

                subExpressionTextBoxes[i].BackColor = SystemColors.Control;
                subExpressionTextBoxes[i].Text      = mSensorTemplate.SubExpressions[i].Expression;

                subExpressionTypeLabels[i].Text       = string.Format("( {0} )", mSensorTemplate.SubExpressions[i].CompensationType);
                subExpressionTypeLabels[i].ForeColor  = SystemColors.ControlText;
            }

            for (int i = 0; i < mSensorTemplate.Constants.Count; i++)
            {
                constantLabels[i].Text      = mSensorTemplate.Constants[i].Name + ":";
                constantLabels[i].ForeColor = SystemColors.ControlText;

                constantTextBoxes[i].Text      = mSensorTemplate.Constants[i].Value.ToString("G");
                // The template's ReadOnly flag only chooses the starting colour; the box is
                // editable either way.
                constantTextBoxes[i].ReadOnly  = false;
                constantTextBoxes[i].Enabled   = true;
                constantTextBoxes[i].BackColor = mSensorTemplate.Constants[i].ReadOnly ? System.Drawing.SystemColors.InactiveCaptionText: System.Drawing.SystemColors.Window;
            }

            for (int i = 0; i < mSensorTemplate.Peaks.Count; i++)
            {
                fbgLabels[i].Text              = mSensorTemplate.Peaks[i].ID + ":";
                fbgLabels[i].ForeColor         = SystemColors.ControlText;
                fbgDescriptionLabels[i].Text   = mSensorTemplate.Peaks[i].Description;
                fbgComboBoxes[i].Enabled       = true;
                fbgComboBoxes[i].DisplayMember = "Name";
                portComboBoxes[i].Enabled      = true;
                portComboBoxes[i].IncludeSelectAllItem = true;
                // Every port row is bound to the first module only.
                portComboBoxes[i].SetModule(mModuleManager.Items[0]);
            }

            for (int i = 0; i < mSensorTemplate.ExternallSensors.Count; i++)
            {
                sensorLabels[i].Text              = mSensorTemplate.ExternallSensors[i].ID + ":";
                sensorLabels[i].ForeColor         = SystemColors.ControlText;
                sensorTypeLabels[i].Text          = string.Format("( {0} )", mSensorTemplate.ExternallSensors[i].MeasurementType.ToString());
                sensorTypeLabels[i].ForeColor     = SystemColors.ControlText;
                sensorComboBoxes[i].Enabled       = true;
                sensorComboBoxes[i].DisplayMember = "ID";

                // The placeholder at index 0 means "nothing chosen" and keeps OK disabled until a
                // real sensor is picked.
                sensorComboBoxes[i].Items.Add("-- Select Sensor --");
                foreach (Transducer transducer in mTransducerManager.Items)
                {
                    // Only existing sensors with the same measurement type as the template slot
                    // are offered.
                    if (transducer.MeasurementType == mSensorTemplate.ExternallSensors[i].MeasurementType)
                        sensorComboBoxes[i].Items.Add(transducer);
                }

                if (sensorComboBoxes[i].Items.Count > 0)
                    sensorComboBoxes[i].SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the preview from the template each time, so substitutions never accumulate
        /// across calls.
        /// </summary>
        private void UpdateDisplayedExpressions()
        {
            expressionTextBox.Text = UpdateExpression(mSensorTemplate.Expression);
            for (int i = 0; i < mSensorTemplate.SubExpressions.Count; i++)
            {
                subExpressionTextBoxes[i].Text = UpdateExpression(mSensorTemplate.SubExpressions[i].Expression);
            }
        }

        /// <summary>
        /// Touch screens get the on-screen keyboard or keypad on click, for the ID box and every
        /// constant box.
        /// </summary>
        protected override void ConfigureForInputDevice(bool touchScreenEnabled)
        {
            if (touchScreenEnabled)
            {
                EventHandler EventHandler = new EventHandler(inputTextBox_Click);

                idTextBox.Click += EventHandler;
                for (int i = 0; i < constantTextBoxes.Length; i++)
                    constantTextBoxes[i].Click += EventHandler;
            }
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler returns.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Transducer mTransducer;
            mTransducer = CreateSensor(mSensorTemplate);
            for (int i = 0; i < mSensorTemplate.SubExpressions.Count; i++)
            {
                // Sub-expressions are rebuilt with the same peak and sensor substitutions as the
                // main expression.
                SubExpression subExpression = new SubExpression(mSensorTemplate.SubExpressions[i].ID,
                                                                UpdateExpression(mSensorTemplate.SubExpressions[i].Expression),
                                                                mSensorTemplate.SubExpressions[i].CompensationType,
                                                                mSensorTemplate.SubExpressions[i].FixedID);
                mTransducer.SubExpressions.Add(subExpression);
            }

            // For strain rate only, this changes the sensor picked in the first FBG row, not the
            // new transducer; a template without FBG rows has none.
            if (mTransducer.MeasurementType == MeasurementType.StrainRate && fbg1ComboBox.Enabled)
                ((OpticalSensorBase)fbg1ComboBox.SelectedItem).Alpha = 100.0; ;

            mTransducerManager.AddItem(mTransducer);
            mTransducer.EndUpdate();
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDisplayedExpressions();
            ConfigureControls();
        }

        private void PortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender's position in portComboBoxes selects the FBG combo box in the same row.
            int subIndex    = Array.IndexOf(portComboBoxes, (PortComboBox)sender);
            PortComboBox portComboBox = portComboBoxes[subIndex];
            ComboBox fbgComboBox  = fbgComboBoxes[subIndex];

            // Changing the channel discards the previous FBG choice and returns the row to the
            // placeholder, which disables OK until a new FBG is picked.
            fbgComboBox.Items.Clear();
            fbgComboBox.Items.Add("-- Select FBG --");

            // A null SelectedPort is the select-all item enabled in OnLoad.
            if (portComboBox.SelectedPort != null)
            {
                // Populate with selected port's sensors
                foreach (OpticalSensorBase sensor in portComboBox.SelectedPort.Sensors)
                    fbgComboBox.Items.Add(sensor);
            }
            else
            {
                // Populate with all sensors
                foreach (OpticalSensorBase sensor in mModuleManager.Items[0].OpticalSensors)
                    fbgComboBox.Items.Add(sensor);
            }
            fbgComboBox.SelectedIndex = 0;

            UpdateDisplayedExpressions();
            ConfigureControls();
        }

        /// <summary>
        /// Validation works by throwing: any failed check or parse lands in the catch and turns the
        /// box pink. ConfigureControls then reads that colour.
        /// </summary>
        private void inputTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            try
            {
                if (sender == idTextBox)
                {
                    // The preview is refreshed before the checks, so it updates even when the name
                    // is rejected.
                    UpdateDisplayedExpressions();

                    if (textBox.Text == string.Empty)
                        throw new Exception("Sensor name must not be empty.");

                    if (mTransducerManager.Contains(ID))
                        throw new Exception("Sensor name must be unique.");

                    if (mModuleManager.Items[0].Sensors[ID] != null)
                        throw new Exception("Sensor name cannot be the same as existing FBG.");

                    // After upper-casing, only A to Z are accepted as the first character. Digits,
                    // underscores and any other symbols all fail.
                    if (textBox.Text.Length > 0)
                    {
                        Byte c = (byte)textBox.Text.ToUpper().ToCharArray()[0];
                        if (c < 65 || c > 90)
                            throw new Exception("Sensor alias cannot start with a number.");
                    }

                    // Window marks a valid name; ConfigureControls requires exactly this colour
                    // for the ID box.
                    textBox.BackColor = SystemColors.Window;
                }
                else if (Array.IndexOf(constantTextBoxes, textBox) > -1)
                {
                    // Spaces are stripped before parsing, so "1 000" is accepted as 1000.
                    double value = Convert.ToDouble(textBox.Text.Replace(" ", ""));
                    // Constant box colours: InactiveCaptionText means the value equals the
                    // template value, Window means it was edited, Pink means it does not parse.
                    // Only Pink blocks OK.
                    textBox.BackColor = value == mSensorTemplate.Constants[Array.IndexOf(constantTextBoxes, textBox)].Value ? System.Drawing.SystemColors.InactiveCaptionText : System.Drawing.SystemColors.Window;
                }
                else
                    textBox.BackColor = SystemColors.Window;
            }
            catch
            {
                textBox.BackColor = Color.Pink;
            }
            ConfigureControls();
        }

        /// <summary>
        /// Touch input. The result is written back only when it differs, which avoids a redundant
        /// TextChanged. A null result leaves the text untouched.
        /// </summary>
        private void inputTextBox_Click(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            string text = null;

            if (sender == idTextBox)
            {
                text = Sensomatic3000.ShowKeyboard(textBox);
            }
            else if (Array.IndexOf(constantTextBoxes, textBox) > -1)
            {
                text = Sensomatic3000.ShowKeypad(textBox, true, true);
            }

            if (text != null && text != textBox.Text)
                textBox.Text = text;
        }

        private void inputTextBox_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // Only boxes in the edited (Window) state are reformatted. Pink, empty and
            // unchanged-default boxes keep their text.
            if ((textBox.BackColor == SystemColors.Window) && (textBox.Text != string.Empty))
            {
                if (Array.IndexOf(constantTextBoxes, textBox) > -1)
                {
                    // Normalises to the round-trip format, e.g. "1 000.50" becomes "1000.5" with a
                    // "." separator.
                    textBox.Text = Convert.ToDouble(textBox.Text.Replace(" ", "")).ToString("G");
                }
            }
        }

        /// <summary>
        /// Arrow-key stepping via Sensomatic3000. Constants are unbounded, and the step keeps the
        /// number of decimals already typed.
        /// </summary>
        private void inputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            double minValue = 0;
            double maxValue = 0;
            byte decimalPlaces = 0;

            if (Array.IndexOf(constantTextBoxes, textBox) > -1)
            {
                minValue = Double.NegativeInfinity;
                maxValue = Double.PositiveInfinity;

                // The currency separator is used to count decimals. Example: "1.250" gives index 1
                // and length 5, so 5 - 1 - 1 = 3 places.
                int decimalPointIndex = textBox.Text.IndexOf(Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                decimalPlaces = (byte)((decimalPointIndex > -1) ? textBox.Text.Length - decimalPointIndex - 1 : 0);
            }

            e.SuppressKeyPress = Sensomatic3000.IncrementTextBoxValue((TextBox)sender, e.KeyData, minValue, maxValue, decimalPlaces);
        }

        /// <summary>
        /// KeyPreview is on, so this sees Ctrl+V before the focused text box does.
        /// </summary>
        private void ImportTransducerForm_KeyDown(object sender, KeyEventArgs e)
        {
            int staringTextBoxIndex = -1;
            for ( int i=0; i < constantTextBoxes.Length; i++ )
            {
                // If a constant text box is focused, start pasting there.
                if (constantTextBoxes[i].Focused)
                {
                    staringTextBoxIndex = i;
                    break;
                }
            }

            if (staringTextBoxIndex > -1)
            {
                if ((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.V))
                {
                    // Handle CTRL + V events for paste operation.

                    String clipboardText;

                    if ((clipboardText = Clipboard.GetText()) != string.Empty)
                    {
                        // CR, LF and tab all separate entries, so a spreadsheet row or column
                        // pastes one value per box. Blank entries are dropped.
                        string[] constants = clipboardText.Split(new string[] { "\r", "\n", "\t" }, StringSplitOptions.RemoveEmptyEntries);
                        // Nothing is pasted if there are more entries than the template has
                        // constants.
                        if (constants.Length <= mSensorTemplate.Constants.Count)
                        {
                            for (int i = 0; i < constants.Length; i++)
                            {
                                try
                                {
                                    // Entries are written from the focused box onward. Entries
                                    // past the last constant are dropped, and unparsable ones
                                    // leave their box unchanged. Example: 3 entries pasted into
                                    // box 2 of 4 fill boxes 2 to 4.
                                    if (i + staringTextBoxIndex < mSensorTemplate.Constants.Count)
                                        constantTextBoxes[i + staringTextBoxIndex].Text = Convert.ToDouble(constants[i].Replace(" ", string.Empty)).ToString("G");
                                }
                                catch 
                                { 
                                    // Ignore invalid constants being pasted
                                }
                            }
                            // Stops the text box's own paste from inserting the raw clipboard text
                            // as well.
                            e.SuppressKeyPress = true;
                        }
                    }
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.modelLabel = new System.Windows.Forms.Label();
            this.modelTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.expressionLabel = new System.Windows.Forms.Label();
            this.expressionTextBox = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.constantGroupBox = new System.Windows.Forms.GroupBox();
            this.constant12Label = new System.Windows.Forms.Label();
            this.constant11Label = new System.Windows.Forms.Label();
            this.constant10Label = new System.Windows.Forms.Label();
            this.constant9Label = new System.Windows.Forms.Label();
            this.constant8Label = new System.Windows.Forms.Label();
            this.constant7Label = new System.Windows.Forms.Label();
            this.constant6Label = new System.Windows.Forms.Label();
            this.constant5Label = new System.Windows.Forms.Label();
            this.constant4Label = new System.Windows.Forms.Label();
            this.constant3Label = new System.Windows.Forms.Label();
            this.constant2Label = new System.Windows.Forms.Label();
            this.constant12TextBox = new System.Windows.Forms.TextBox();
            this.constant11TextBox = new System.Windows.Forms.TextBox();
            this.constant10TextBox = new System.Windows.Forms.TextBox();
            this.constant9TextBox = new System.Windows.Forms.TextBox();
            this.constant1Label = new System.Windows.Forms.Label();
            this.constant8TextBox = new System.Windows.Forms.TextBox();
            this.constant7TextBox = new System.Windows.Forms.TextBox();
            this.constant6TextBox = new System.Windows.Forms.TextBox();
            this.constant5TextBox = new System.Windows.Forms.TextBox();
            this.constant4TextBox = new System.Windows.Forms.TextBox();
            this.constant3TextBox = new System.Windows.Forms.TextBox();
            this.constant2TextBox = new System.Windows.Forms.TextBox();
            this.constant1TextBox = new System.Windows.Forms.TextBox();
            this.idLabel = new System.Windows.Forms.Label();
            this.idTextBox = new System.Windows.Forms.TextBox();
            this.fbgGroupBox = new System.Windows.Forms.GroupBox();
            this.fbg4DescriptionLabel = new System.Windows.Forms.Label();
            this.fbg3DescriptionLabel = new System.Windows.Forms.Label();
            this.fbg2DescriptionLabel = new System.Windows.Forms.Label();
            this.fbg1DescriptionLabel = new System.Windows.Forms.Label();
            this.port4ComboBox = new LanraTix.WinApps.Enlight.Controls.PortComboBox();
            this.port3ComboBox = new LanraTix.WinApps.Enlight.Controls.PortComboBox();
            this.port2ComboBox = new LanraTix.WinApps.Enlight.Controls.PortComboBox();
            this.port1ComboBox = new LanraTix.WinApps.Enlight.Controls.PortComboBox();
            this.fbg4ComboBox = new System.Windows.Forms.ComboBox();
            this.fbg3ComboBox = new System.Windows.Forms.ComboBox();
            this.fbg2ComboBox = new System.Windows.Forms.ComboBox();
            this.fbg1ComboBox = new System.Windows.Forms.ComboBox();
            this.fbg4Label = new System.Windows.Forms.Label();
            this.fbg3Label = new System.Windows.Forms.Label();
            this.fbg2Label = new System.Windows.Forms.Label();
            this.fbgSelectionLabel = new System.Windows.Forms.Label();
            this.channelSelectionLabel = new System.Windows.Forms.Label();
            this.fbg1Label = new System.Windows.Forms.Label();
            this.sensorGroupBox = new System.Windows.Forms.GroupBox();
            this.sensor4ComboBox = new System.Windows.Forms.ComboBox();
            this.sensor3ComboBox = new System.Windows.Forms.ComboBox();
            this.sensor2ComboBox = new System.Windows.Forms.ComboBox();
            this.sensor1ComboBox = new System.Windows.Forms.ComboBox();
            this.sensor4Label = new System.Windows.Forms.Label();
            this.sensor3Label = new System.Windows.Forms.Label();
            this.sensor2Label = new System.Windows.Forms.Label();
            this.sensor4TypeLabel = new System.Windows.Forms.Label();
            this.sensor3TypeLabel = new System.Windows.Forms.Label();
            this.sensor2TypeLabel = new System.Windows.Forms.Label();
            this.sensor1TypeLabel = new System.Windows.Forms.Label();
            this.sensor1Label = new System.Windows.Forms.Label();
            this.internalSensor1TextBox = new System.Windows.Forms.TextBox();
            this.internalSensor2TextBox = new System.Windows.Forms.TextBox();
            this.internalSensor3TextBox = new System.Windows.Forms.TextBox();
            this.internalSensor2Label = new System.Windows.Forms.Label();
            this.internalSensor3Label = new System.Windows.Forms.Label();
            this.internalSensor1Label = new System.Windows.Forms.Label();
            this.internalSensor1CompensationLabel = new System.Windows.Forms.Label();
            this.internalSensor2CompensationLabel = new System.Windows.Forms.Label();
            this.internalSensor3CompensationLabel = new System.Windows.Forms.Label();
            this.expressionTypeLabel = new System.Windows.Forms.Label();
            this.constantGroupBox.SuspendLayout();
            this.fbgGroupBox.SuspendLayout();
            this.sensorGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // modelLabel
            // 
            this.modelLabel.AutoSize = true;
            this.modelLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.modelLabel.Location = new System.Drawing.Point(406, 21);
            this.modelLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.modelLabel.Name = "modelLabel";
            this.modelLabel.Size = new System.Drawing.Size(51, 16);
            this.modelLabel.TabIndex = 0;
            this.modelLabel.Text = "Model:";
            this.modelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // modelTextBox
            // 
            this.modelTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.modelTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.modelTextBox.Location = new System.Drawing.Point(457, 19);
            this.modelTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.modelTextBox.Name = "modelTextBox";
            this.modelTextBox.ReadOnly = true;
            this.modelTextBox.Size = new System.Drawing.Size(205, 21);
            this.modelTextBox.TabIndex = 1;
            this.modelTextBox.TabStop = false;
            this.modelTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionLabel.Location = new System.Drawing.Point(20, 55);
            this.descriptionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(87, 19);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "Description:";
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionTextBox.Location = new System.Drawing.Point(107, 56);
            this.descriptionTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.ReadOnly = true;
            this.descriptionTextBox.Size = new System.Drawing.Size(668, 21);
            this.descriptionTextBox.TabIndex = 1;
            this.descriptionTextBox.TabStop = false;
            // 
            // expressionLabel
            // 
            this.expressionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expressionLabel.Location = new System.Drawing.Point(20, 83);
            this.expressionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.expressionLabel.Name = "expressionLabel";
            this.expressionLabel.Size = new System.Drawing.Size(87, 19);
            this.expressionLabel.TabIndex = 0;
            this.expressionLabel.Text = "Expression:";
            this.expressionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // expressionTextBox
            // 
            this.expressionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.expressionTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expressionTextBox.Location = new System.Drawing.Point(107, 84);
            this.expressionTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.expressionTextBox.Name = "expressionTextBox";
            this.expressionTextBox.ReadOnly = true;
            this.expressionTextBox.Size = new System.Drawing.Size(668, 21);
            this.expressionTextBox.TabIndex = 1;
            this.expressionTextBox.TabStop = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(400, 641);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(96, 45);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(298, 641);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(96, 45);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // constantGroupBox
            // 
            this.constantGroupBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.constantGroupBox.Controls.Add(this.constant12Label);
            this.constantGroupBox.Controls.Add(this.constant11Label);
            this.constantGroupBox.Controls.Add(this.constant10Label);
            this.constantGroupBox.Controls.Add(this.constant9Label);
            this.constantGroupBox.Controls.Add(this.constant8Label);
            this.constantGroupBox.Controls.Add(this.constant7Label);
            this.constantGroupBox.Controls.Add(this.constant6Label);
            this.constantGroupBox.Controls.Add(this.constant5Label);
            this.constantGroupBox.Controls.Add(this.constant4Label);
            this.constantGroupBox.Controls.Add(this.constant3Label);
            this.constantGroupBox.Controls.Add(this.constant2Label);
            this.constantGroupBox.Controls.Add(this.constant12TextBox);
            this.constantGroupBox.Controls.Add(this.constant11TextBox);
            this.constantGroupBox.Controls.Add(this.constant10TextBox);
            this.constantGroupBox.Controls.Add(this.constant9TextBox);
            this.constantGroupBox.Controls.Add(this.constant1Label);
            this.constantGroupBox.Controls.Add(this.constant8TextBox);
            this.constantGroupBox.Controls.Add(this.constant7TextBox);
            this.constantGroupBox.Controls.Add(this.constant6TextBox);
            this.constantGroupBox.Controls.Add(this.constant5TextBox);
            this.constantGroupBox.Controls.Add(this.constant4TextBox);
            this.constantGroupBox.Controls.Add(this.constant3TextBox);
            this.constantGroupBox.Controls.Add(this.constant2TextBox);
            this.constantGroupBox.Controls.Add(this.constant1TextBox);
            this.constantGroupBox.Location = new System.Drawing.Point(30, 205);
            this.constantGroupBox.Name = "constantGroupBox";
            this.constantGroupBox.Size = new System.Drawing.Size(293, 417);
            this.constantGroupBox.TabIndex = 0;
            this.constantGroupBox.TabStop = false;
            this.constantGroupBox.Text = "Constants";
            // 
            // constant12Label
            // 
            this.constant12Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant12Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant12Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant12Label.Location = new System.Drawing.Point(9, 382);
            this.constant12Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant12Label.Name = "constant12Label";
            this.constant12Label.Size = new System.Drawing.Size(113, 19);
            this.constant12Label.TabIndex = 0;
            this.constant12Label.Text = "C12:";
            this.constant12Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant11Label
            // 
            this.constant11Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant11Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant11Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant11Label.Location = new System.Drawing.Point(9, 350);
            this.constant11Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant11Label.Name = "constant11Label";
            this.constant11Label.Size = new System.Drawing.Size(113, 19);
            this.constant11Label.TabIndex = 0;
            this.constant11Label.Text = "C11:";
            this.constant11Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant10Label
            // 
            this.constant10Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant10Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant10Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant10Label.Location = new System.Drawing.Point(9, 318);
            this.constant10Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant10Label.Name = "constant10Label";
            this.constant10Label.Size = new System.Drawing.Size(113, 19);
            this.constant10Label.TabIndex = 0;
            this.constant10Label.Text = "C10:";
            this.constant10Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant9Label
            // 
            this.constant9Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant9Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant9Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant9Label.Location = new System.Drawing.Point(9, 286);
            this.constant9Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant9Label.Name = "constant9Label";
            this.constant9Label.Size = new System.Drawing.Size(113, 19);
            this.constant9Label.TabIndex = 0;
            this.constant9Label.Text = "C9:";
            this.constant9Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant8Label
            // 
            this.constant8Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant8Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant8Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant8Label.Location = new System.Drawing.Point(9, 254);
            this.constant8Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant8Label.Name = "constant8Label";
            this.constant8Label.Size = new System.Drawing.Size(113, 19);
            this.constant8Label.TabIndex = 0;
            this.constant8Label.Text = "C8:";
            this.constant8Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant7Label
            // 
            this.constant7Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant7Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant7Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant7Label.Location = new System.Drawing.Point(9, 222);
            this.constant7Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant7Label.Name = "constant7Label";
            this.constant7Label.Size = new System.Drawing.Size(113, 19);
            this.constant7Label.TabIndex = 0;
            this.constant7Label.Text = "C7:";
            this.constant7Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant6Label
            // 
            this.constant6Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant6Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant6Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant6Label.Location = new System.Drawing.Point(9, 190);
            this.constant6Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant6Label.Name = "constant6Label";
            this.constant6Label.Size = new System.Drawing.Size(113, 19);
            this.constant6Label.TabIndex = 0;
            this.constant6Label.Text = "C6:";
            this.constant6Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant5Label
            // 
            this.constant5Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant5Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant5Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant5Label.Location = new System.Drawing.Point(9, 158);
            this.constant5Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant5Label.Name = "constant5Label";
            this.constant5Label.Size = new System.Drawing.Size(113, 19);
            this.constant5Label.TabIndex = 0;
            this.constant5Label.Text = "C5:";
            this.constant5Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant4Label
            // 
            this.constant4Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant4Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant4Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant4Label.Location = new System.Drawing.Point(9, 126);
            this.constant4Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant4Label.Name = "constant4Label";
            this.constant4Label.Size = new System.Drawing.Size(113, 19);
            this.constant4Label.TabIndex = 0;
            this.constant4Label.Text = "C4:";
            this.constant4Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant3Label
            // 
            this.constant3Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant3Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant3Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant3Label.Location = new System.Drawing.Point(9, 94);
            this.constant3Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant3Label.Name = "constant3Label";
            this.constant3Label.Size = new System.Drawing.Size(113, 19);
            this.constant3Label.TabIndex = 0;
            this.constant3Label.Text = "C3:";
            this.constant3Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant2Label
            // 
            this.constant2Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant2Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant2Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant2Label.Location = new System.Drawing.Point(9, 62);
            this.constant2Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant2Label.Name = "constant2Label";
            this.constant2Label.Size = new System.Drawing.Size(113, 19);
            this.constant2Label.TabIndex = 0;
            this.constant2Label.Text = "C2:";
            this.constant2Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant12TextBox
            // 
            this.constant12TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant12TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant12TextBox.Enabled = false;
            this.constant12TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant12TextBox.Location = new System.Drawing.Point(122, 382);
            this.constant12TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant12TextBox.Name = "constant12TextBox";
            this.constant12TextBox.ReadOnly = true;
            this.constant12TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant12TextBox.TabIndex = 11;
            this.constant12TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant12TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant12TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant12TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant11TextBox
            // 
            this.constant11TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant11TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant11TextBox.Enabled = false;
            this.constant11TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant11TextBox.Location = new System.Drawing.Point(122, 350);
            this.constant11TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant11TextBox.Name = "constant11TextBox";
            this.constant11TextBox.ReadOnly = true;
            this.constant11TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant11TextBox.TabIndex = 10;
            this.constant11TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant11TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant11TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant11TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant10TextBox
            // 
            this.constant10TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant10TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant10TextBox.Enabled = false;
            this.constant10TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant10TextBox.Location = new System.Drawing.Point(122, 318);
            this.constant10TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant10TextBox.Name = "constant10TextBox";
            this.constant10TextBox.ReadOnly = true;
            this.constant10TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant10TextBox.TabIndex = 9;
            this.constant10TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant10TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant10TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant10TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant9TextBox
            // 
            this.constant9TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant9TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant9TextBox.Enabled = false;
            this.constant9TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant9TextBox.Location = new System.Drawing.Point(122, 286);
            this.constant9TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant9TextBox.Name = "constant9TextBox";
            this.constant9TextBox.ReadOnly = true;
            this.constant9TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant9TextBox.TabIndex = 8;
            this.constant9TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant9TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant9TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant9TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant1Label
            // 
            this.constant1Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.constant1Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant1Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.constant1Label.Location = new System.Drawing.Point(9, 30);
            this.constant1Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.constant1Label.Name = "constant1Label";
            this.constant1Label.Size = new System.Drawing.Size(113, 19);
            this.constant1Label.TabIndex = 0;
            this.constant1Label.Text = "C1:";
            this.constant1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // constant8TextBox
            // 
            this.constant8TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant8TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant8TextBox.Enabled = false;
            this.constant8TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant8TextBox.Location = new System.Drawing.Point(122, 254);
            this.constant8TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant8TextBox.Name = "constant8TextBox";
            this.constant8TextBox.ReadOnly = true;
            this.constant8TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant8TextBox.TabIndex = 7;
            this.constant8TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant8TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant8TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant8TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant7TextBox
            // 
            this.constant7TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant7TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant7TextBox.Enabled = false;
            this.constant7TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant7TextBox.Location = new System.Drawing.Point(122, 222);
            this.constant7TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant7TextBox.Name = "constant7TextBox";
            this.constant7TextBox.ReadOnly = true;
            this.constant7TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant7TextBox.TabIndex = 6;
            this.constant7TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant7TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant7TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant7TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant6TextBox
            // 
            this.constant6TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant6TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant6TextBox.Enabled = false;
            this.constant6TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant6TextBox.Location = new System.Drawing.Point(122, 190);
            this.constant6TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant6TextBox.Name = "constant6TextBox";
            this.constant6TextBox.ReadOnly = true;
            this.constant6TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant6TextBox.TabIndex = 5;
            this.constant6TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant6TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant6TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant6TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant5TextBox
            // 
            this.constant5TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant5TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant5TextBox.Enabled = false;
            this.constant5TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant5TextBox.Location = new System.Drawing.Point(122, 158);
            this.constant5TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant5TextBox.Name = "constant5TextBox";
            this.constant5TextBox.ReadOnly = true;
            this.constant5TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant5TextBox.TabIndex = 4;
            this.constant5TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant5TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant5TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant5TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant4TextBox
            // 
            this.constant4TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant4TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant4TextBox.Enabled = false;
            this.constant4TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant4TextBox.Location = new System.Drawing.Point(122, 126);
            this.constant4TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant4TextBox.Name = "constant4TextBox";
            this.constant4TextBox.ReadOnly = true;
            this.constant4TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant4TextBox.TabIndex = 3;
            this.constant4TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant4TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant4TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant4TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant3TextBox
            // 
            this.constant3TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant3TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant3TextBox.Enabled = false;
            this.constant3TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant3TextBox.Location = new System.Drawing.Point(122, 94);
            this.constant3TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant3TextBox.Name = "constant3TextBox";
            this.constant3TextBox.ReadOnly = true;
            this.constant3TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant3TextBox.TabIndex = 2;
            this.constant3TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant3TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant3TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant3TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant2TextBox
            // 
            this.constant2TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant2TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant2TextBox.Enabled = false;
            this.constant2TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant2TextBox.Location = new System.Drawing.Point(122, 62);
            this.constant2TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant2TextBox.Name = "constant2TextBox";
            this.constant2TextBox.ReadOnly = true;
            this.constant2TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant2TextBox.TabIndex = 1;
            this.constant2TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant2TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant2TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant2TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // constant1TextBox
            // 
            this.constant1TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.constant1TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.constant1TextBox.Enabled = false;
            this.constant1TextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constant1TextBox.Location = new System.Drawing.Point(122, 30);
            this.constant1TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.constant1TextBox.Name = "constant1TextBox";
            this.constant1TextBox.ReadOnly = true;
            this.constant1TextBox.Size = new System.Drawing.Size(155, 21);
            this.constant1TextBox.TabIndex = 0;
            this.constant1TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.constant1TextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            this.constant1TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputTextBox_KeyDown);
            this.constant1TextBox.Leave += new System.EventHandler(this.inputTextBox_Leave);
            // 
            // idLabel
            // 
            this.idLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.idLabel.Location = new System.Drawing.Point(23, 20);
            this.idLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.idLabel.Name = "idLabel";
            this.idLabel.Size = new System.Drawing.Size(84, 19);
            this.idLabel.TabIndex = 0;
            this.idLabel.Text = "ID:";
            this.idLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // idTextBox
            // 
            this.idTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.idTextBox.Location = new System.Drawing.Point(107, 19);
            this.idTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.Size = new System.Drawing.Size(272, 21);
            this.idTextBox.TabIndex = 0;
            this.idTextBox.Tag = "Enter New Sensor Name";
            this.idTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
            // 
            // fbgGroupBox
            // 
            this.fbgGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.fbgGroupBox.Controls.Add(this.fbg4DescriptionLabel);
            this.fbgGroupBox.Controls.Add(this.fbg3DescriptionLabel);
            this.fbgGroupBox.Controls.Add(this.fbg2DescriptionLabel);
            this.fbgGroupBox.Controls.Add(this.fbg1DescriptionLabel);
            this.fbgGroupBox.Controls.Add(this.port4ComboBox);
            this.fbgGroupBox.Controls.Add(this.port3ComboBox);
            this.fbgGroupBox.Controls.Add(this.port2ComboBox);
            this.fbgGroupBox.Controls.Add(this.port1ComboBox);
            this.fbgGroupBox.Controls.Add(this.fbg4ComboBox);
            this.fbgGroupBox.Controls.Add(this.fbg3ComboBox);
            this.fbgGroupBox.Controls.Add(this.fbg2ComboBox);
            this.fbgGroupBox.Controls.Add(this.fbg1ComboBox);
            this.fbgGroupBox.Controls.Add(this.fbg4Label);
            this.fbgGroupBox.Controls.Add(this.fbg3Label);
            this.fbgGroupBox.Controls.Add(this.fbg2Label);
            this.fbgGroupBox.Controls.Add(this.fbgSelectionLabel);
            this.fbgGroupBox.Controls.Add(this.channelSelectionLabel);
            this.fbgGroupBox.Controls.Add(this.fbg1Label);
            this.fbgGroupBox.Location = new System.Drawing.Point(329, 205);
            this.fbgGroupBox.Name = "fbgGroupBox";
            this.fbgGroupBox.Size = new System.Drawing.Size(453, 188);
            this.fbgGroupBox.TabIndex = 1;
            this.fbgGroupBox.TabStop = false;
            this.fbgGroupBox.Text = "FBGs";
            // 
            // fbg4DescriptionLabel
            // 
            this.fbg4DescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fbg4DescriptionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg4DescriptionLabel.Location = new System.Drawing.Point(314, 137);
            this.fbg4DescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg4DescriptionLabel.Name = "fbg4DescriptionLabel";
            this.fbg4DescriptionLabel.Size = new System.Drawing.Size(103, 19);
            this.fbg4DescriptionLabel.TabIndex = 7;
            this.fbg4DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fbg3DescriptionLabel
            // 
            this.fbg3DescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fbg3DescriptionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg3DescriptionLabel.Location = new System.Drawing.Point(314, 107);
            this.fbg3DescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg3DescriptionLabel.Name = "fbg3DescriptionLabel";
            this.fbg3DescriptionLabel.Size = new System.Drawing.Size(103, 19);
            this.fbg3DescriptionLabel.TabIndex = 8;
            this.fbg3DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fbg2DescriptionLabel
            // 
            this.fbg2DescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fbg2DescriptionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg2DescriptionLabel.Location = new System.Drawing.Point(314, 77);
            this.fbg2DescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg2DescriptionLabel.Name = "fbg2DescriptionLabel";
            this.fbg2DescriptionLabel.Size = new System.Drawing.Size(103, 19);
            this.fbg2DescriptionLabel.TabIndex = 5;
            this.fbg2DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fbg1DescriptionLabel
            // 
            this.fbg1DescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fbg1DescriptionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg1DescriptionLabel.Location = new System.Drawing.Point(314, 47);
            this.fbg1DescriptionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg1DescriptionLabel.Name = "fbg1DescriptionLabel";
            this.fbg1DescriptionLabel.Size = new System.Drawing.Size(103, 19);
            this.fbg1DescriptionLabel.TabIndex = 6;
            this.fbg1DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // port4ComboBox
            // 
            this.port4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.port4ComboBox.Enabled = false;
            this.port4ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.port4ComboBox.FormattingEnabled = true;
            this.port4ComboBox.IncludeSelectAllItem = false;
            this.port4ComboBox.Location = new System.Drawing.Point(83, 135);
            this.port4ComboBox.Name = "port4ComboBox";
            this.port4ComboBox.Size = new System.Drawing.Size(88, 24);
            this.port4ComboBox.TabIndex = 4;
            this.port4ComboBox.SelectedIndexChanged += new System.EventHandler(this.PortComboBox_SelectedIndexChanged);
            // 
            // port3ComboBox
            // 
            this.port3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.port3ComboBox.Enabled = false;
            this.port3ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.port3ComboBox.FormattingEnabled = true;
            this.port3ComboBox.IncludeSelectAllItem = false;
            this.port3ComboBox.Location = new System.Drawing.Point(83, 105);
            this.port3ComboBox.Name = "port3ComboBox";
            this.port3ComboBox.Size = new System.Drawing.Size(88, 24);
            this.port3ComboBox.TabIndex = 4;
            this.port3ComboBox.SelectedIndexChanged += new System.EventHandler(this.PortComboBox_SelectedIndexChanged);
            // 
            // port2ComboBox
            // 
            this.port2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.port2ComboBox.Enabled = false;
            this.port2ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.port2ComboBox.FormattingEnabled = true;
            this.port2ComboBox.IncludeSelectAllItem = false;
            this.port2ComboBox.Location = new System.Drawing.Point(83, 75);
            this.port2ComboBox.Name = "port2ComboBox";
            this.port2ComboBox.Size = new System.Drawing.Size(88, 24);
            this.port2ComboBox.TabIndex = 4;
            this.port2ComboBox.SelectedIndexChanged += new System.EventHandler(this.PortComboBox_SelectedIndexChanged);
            // 
            // port1ComboBox
            // 
            this.port1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.port1ComboBox.Enabled = false;
            this.port1ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.port1ComboBox.FormattingEnabled = true;
            this.port1ComboBox.IncludeSelectAllItem = false;
            this.port1ComboBox.Location = new System.Drawing.Point(83, 45);
            this.port1ComboBox.Name = "port1ComboBox";
            this.port1ComboBox.Size = new System.Drawing.Size(88, 24);
            this.port1ComboBox.TabIndex = 4;
            this.port1ComboBox.SelectedIndexChanged += new System.EventHandler(this.PortComboBox_SelectedIndexChanged);
            // 
            // fbg4ComboBox
            // 
            this.fbg4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fbg4ComboBox.Enabled = false;
            this.fbg4ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg4ComboBox.FormattingEnabled = true;
            this.fbg4ComboBox.Location = new System.Drawing.Point(174, 135);
            this.fbg4ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.fbg4ComboBox.Name = "fbg4ComboBox";
            this.fbg4ComboBox.Size = new System.Drawing.Size(134, 24);
            this.fbg4ComboBox.TabIndex = 3;
            this.fbg4ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // fbg3ComboBox
            // 
            this.fbg3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fbg3ComboBox.Enabled = false;
            this.fbg3ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg3ComboBox.FormattingEnabled = true;
            this.fbg3ComboBox.Location = new System.Drawing.Point(174, 105);
            this.fbg3ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.fbg3ComboBox.Name = "fbg3ComboBox";
            this.fbg3ComboBox.Size = new System.Drawing.Size(134, 24);
            this.fbg3ComboBox.TabIndex = 2;
            this.fbg3ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // fbg2ComboBox
            // 
            this.fbg2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fbg2ComboBox.Enabled = false;
            this.fbg2ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg2ComboBox.FormattingEnabled = true;
            this.fbg2ComboBox.Location = new System.Drawing.Point(174, 75);
            this.fbg2ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.fbg2ComboBox.Name = "fbg2ComboBox";
            this.fbg2ComboBox.Size = new System.Drawing.Size(134, 24);
            this.fbg2ComboBox.TabIndex = 1;
            this.fbg2ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // fbg1ComboBox
            // 
            this.fbg1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fbg1ComboBox.Enabled = false;
            this.fbg1ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg1ComboBox.FormattingEnabled = true;
            this.fbg1ComboBox.Location = new System.Drawing.Point(174, 45);
            this.fbg1ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.fbg1ComboBox.MaxDropDownItems = 16;
            this.fbg1ComboBox.Name = "fbg1ComboBox";
            this.fbg1ComboBox.Size = new System.Drawing.Size(134, 24);
            this.fbg1ComboBox.TabIndex = 0;
            this.fbg1ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // fbg4Label
            // 
            this.fbg4Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg4Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.fbg4Label.Location = new System.Drawing.Point(10, 137);
            this.fbg4Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg4Label.Name = "fbg4Label";
            this.fbg4Label.Size = new System.Drawing.Size(70, 19);
            this.fbg4Label.TabIndex = 0;
            this.fbg4Label.Text = "FBG 4:";
            this.fbg4Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fbg3Label
            // 
            this.fbg3Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg3Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.fbg3Label.Location = new System.Drawing.Point(10, 107);
            this.fbg3Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg3Label.Name = "fbg3Label";
            this.fbg3Label.Size = new System.Drawing.Size(70, 19);
            this.fbg3Label.TabIndex = 0;
            this.fbg3Label.Text = "FBG 3:";
            this.fbg3Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fbg2Label
            // 
            this.fbg2Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg2Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.fbg2Label.Location = new System.Drawing.Point(10, 77);
            this.fbg2Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg2Label.Name = "fbg2Label";
            this.fbg2Label.Size = new System.Drawing.Size(70, 19);
            this.fbg2Label.TabIndex = 0;
            this.fbg2Label.Text = "FBG 2:";
            this.fbg2Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fbgSelectionLabel
            // 
            this.fbgSelectionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbgSelectionLabel.Location = new System.Drawing.Point(174, 22);
            this.fbgSelectionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbgSelectionLabel.Name = "fbgSelectionLabel";
            this.fbgSelectionLabel.Size = new System.Drawing.Size(150, 19);
            this.fbgSelectionLabel.TabIndex = 0;
            this.fbgSelectionLabel.Text = "FBG";
            this.fbgSelectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // channelSelectionLabel
            // 
            this.channelSelectionLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.channelSelectionLabel.Location = new System.Drawing.Point(83, 22);
            this.channelSelectionLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.channelSelectionLabel.Name = "channelSelectionLabel";
            this.channelSelectionLabel.Size = new System.Drawing.Size(88, 19);
            this.channelSelectionLabel.TabIndex = 0;
            this.channelSelectionLabel.Text = "Channel";
            this.channelSelectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fbg1Label
            // 
            this.fbg1Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fbg1Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.fbg1Label.Location = new System.Drawing.Point(10, 47);
            this.fbg1Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fbg1Label.Name = "fbg1Label";
            this.fbg1Label.Size = new System.Drawing.Size(70, 19);
            this.fbg1Label.TabIndex = 0;
            this.fbg1Label.Text = "FBG 1:";
            this.fbg1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sensorGroupBox
            // 
            this.sensorGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sensorGroupBox.Controls.Add(this.sensor4ComboBox);
            this.sensorGroupBox.Controls.Add(this.sensor3ComboBox);
            this.sensorGroupBox.Controls.Add(this.sensor2ComboBox);
            this.sensorGroupBox.Controls.Add(this.sensor1ComboBox);
            this.sensorGroupBox.Controls.Add(this.sensor4Label);
            this.sensorGroupBox.Controls.Add(this.sensor3Label);
            this.sensorGroupBox.Controls.Add(this.sensor2Label);
            this.sensorGroupBox.Controls.Add(this.sensor4TypeLabel);
            this.sensorGroupBox.Controls.Add(this.sensor3TypeLabel);
            this.sensorGroupBox.Controls.Add(this.sensor2TypeLabel);
            this.sensorGroupBox.Controls.Add(this.sensor1TypeLabel);
            this.sensorGroupBox.Controls.Add(this.sensor1Label);
            this.sensorGroupBox.Location = new System.Drawing.Point(329, 399);
            this.sensorGroupBox.Name = "sensorGroupBox";
            this.sensorGroupBox.Size = new System.Drawing.Size(453, 223);
            this.sensorGroupBox.TabIndex = 2;
            this.sensorGroupBox.TabStop = false;
            this.sensorGroupBox.Text = "Sensors";
            // 
            // sensor4ComboBox
            // 
            this.sensor4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sensor4ComboBox.Enabled = false;
            this.sensor4ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor4ComboBox.FormattingEnabled = true;
            this.sensor4ComboBox.Location = new System.Drawing.Point(118, 121);
            this.sensor4ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.sensor4ComboBox.Name = "sensor4ComboBox";
            this.sensor4ComboBox.Size = new System.Drawing.Size(190, 24);
            this.sensor4ComboBox.TabIndex = 3;
            this.sensor4ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // sensor3ComboBox
            // 
            this.sensor3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sensor3ComboBox.Enabled = false;
            this.sensor3ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor3ComboBox.FormattingEnabled = true;
            this.sensor3ComboBox.Location = new System.Drawing.Point(118, 91);
            this.sensor3ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.sensor3ComboBox.Name = "sensor3ComboBox";
            this.sensor3ComboBox.Size = new System.Drawing.Size(190, 24);
            this.sensor3ComboBox.TabIndex = 2;
            this.sensor3ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // sensor2ComboBox
            // 
            this.sensor2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sensor2ComboBox.Enabled = false;
            this.sensor2ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor2ComboBox.FormattingEnabled = true;
            this.sensor2ComboBox.Location = new System.Drawing.Point(118, 61);
            this.sensor2ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.sensor2ComboBox.Name = "sensor2ComboBox";
            this.sensor2ComboBox.Size = new System.Drawing.Size(190, 24);
            this.sensor2ComboBox.TabIndex = 1;
            this.sensor2ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // sensor1ComboBox
            // 
            this.sensor1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sensor1ComboBox.Enabled = false;
            this.sensor1ComboBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor1ComboBox.FormattingEnabled = true;
            this.sensor1ComboBox.Location = new System.Drawing.Point(118, 31);
            this.sensor1ComboBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.sensor1ComboBox.Name = "sensor1ComboBox";
            this.sensor1ComboBox.Size = new System.Drawing.Size(190, 24);
            this.sensor1ComboBox.TabIndex = 0;
            this.sensor1ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // sensor4Label
            // 
            this.sensor4Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor4Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor4Label.Location = new System.Drawing.Point(6, 123);
            this.sensor4Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor4Label.Name = "sensor4Label";
            this.sensor4Label.Size = new System.Drawing.Size(112, 19);
            this.sensor4Label.TabIndex = 0;
            this.sensor4Label.Text = "Sensor 4:";
            this.sensor4Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sensor3Label
            // 
            this.sensor3Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor3Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor3Label.Location = new System.Drawing.Point(6, 93);
            this.sensor3Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor3Label.Name = "sensor3Label";
            this.sensor3Label.Size = new System.Drawing.Size(112, 19);
            this.sensor3Label.TabIndex = 0;
            this.sensor3Label.Text = "Sensor 3:";
            this.sensor3Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sensor2Label
            // 
            this.sensor2Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor2Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor2Label.Location = new System.Drawing.Point(6, 63);
            this.sensor2Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor2Label.Name = "sensor2Label";
            this.sensor2Label.Size = new System.Drawing.Size(112, 19);
            this.sensor2Label.TabIndex = 0;
            this.sensor2Label.Text = "Sensor 2:";
            this.sensor2Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // sensor4TypeLabel
            // 
            this.sensor4TypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sensor4TypeLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor4TypeLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor4TypeLabel.Location = new System.Drawing.Point(314, 123);
            this.sensor4TypeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor4TypeLabel.Name = "sensor4TypeLabel";
            this.sensor4TypeLabel.Size = new System.Drawing.Size(103, 19);
            this.sensor4TypeLabel.TabIndex = 0;
            this.sensor4TypeLabel.Text = "()";
            this.sensor4TypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sensor3TypeLabel
            // 
            this.sensor3TypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sensor3TypeLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor3TypeLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor3TypeLabel.Location = new System.Drawing.Point(314, 93);
            this.sensor3TypeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor3TypeLabel.Name = "sensor3TypeLabel";
            this.sensor3TypeLabel.Size = new System.Drawing.Size(103, 19);
            this.sensor3TypeLabel.TabIndex = 0;
            this.sensor3TypeLabel.Text = "()";
            this.sensor3TypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sensor2TypeLabel
            // 
            this.sensor2TypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sensor2TypeLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor2TypeLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor2TypeLabel.Location = new System.Drawing.Point(314, 63);
            this.sensor2TypeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor2TypeLabel.Name = "sensor2TypeLabel";
            this.sensor2TypeLabel.Size = new System.Drawing.Size(103, 19);
            this.sensor2TypeLabel.TabIndex = 0;
            this.sensor2TypeLabel.Text = "()";
            this.sensor2TypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sensor1TypeLabel
            // 
            this.sensor1TypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sensor1TypeLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor1TypeLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor1TypeLabel.Location = new System.Drawing.Point(314, 33);
            this.sensor1TypeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor1TypeLabel.Name = "sensor1TypeLabel";
            this.sensor1TypeLabel.Size = new System.Drawing.Size(103, 19);
            this.sensor1TypeLabel.TabIndex = 0;
            this.sensor1TypeLabel.Text = "()";
            this.sensor1TypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sensor1Label
            // 
            this.sensor1Label.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensor1Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.sensor1Label.Location = new System.Drawing.Point(6, 33);
            this.sensor1Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.sensor1Label.Name = "sensor1Label";
            this.sensor1Label.Size = new System.Drawing.Size(112, 19);
            this.sensor1Label.TabIndex = 0;
            this.sensor1Label.Text = "Sensor 1:";
            this.sensor1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // internalSensor1TextBox
            // 
            this.internalSensor1TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.internalSensor1TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.internalSensor1TextBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor1TextBox.Location = new System.Drawing.Point(107, 112);
            this.internalSensor1TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.internalSensor1TextBox.Name = "internalSensor1TextBox";
            this.internalSensor1TextBox.ReadOnly = true;
            this.internalSensor1TextBox.Size = new System.Drawing.Size(589, 20);
            this.internalSensor1TextBox.TabIndex = 1;
            this.internalSensor1TextBox.TabStop = false;
            // 
            // internalSensor2TextBox
            // 
            this.internalSensor2TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.internalSensor2TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.internalSensor2TextBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor2TextBox.Location = new System.Drawing.Point(107, 140);
            this.internalSensor2TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.internalSensor2TextBox.Name = "internalSensor2TextBox";
            this.internalSensor2TextBox.ReadOnly = true;
            this.internalSensor2TextBox.Size = new System.Drawing.Size(589, 20);
            this.internalSensor2TextBox.TabIndex = 1;
            this.internalSensor2TextBox.TabStop = false;
            // 
            // internalSensor3TextBox
            // 
            this.internalSensor3TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.internalSensor3TextBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.internalSensor3TextBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor3TextBox.Location = new System.Drawing.Point(107, 168);
            this.internalSensor3TextBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.internalSensor3TextBox.Name = "internalSensor3TextBox";
            this.internalSensor3TextBox.ReadOnly = true;
            this.internalSensor3TextBox.Size = new System.Drawing.Size(589, 20);
            this.internalSensor3TextBox.TabIndex = 1;
            this.internalSensor3TextBox.TabStop = false;
            // 
            // internalSensor2Label
            // 
            this.internalSensor2Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor2Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.internalSensor2Label.Location = new System.Drawing.Point(19, 140);
            this.internalSensor2Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.internalSensor2Label.Name = "internalSensor2Label";
            this.internalSensor2Label.Size = new System.Drawing.Size(87, 19);
            this.internalSensor2Label.TabIndex = 0;
            this.internalSensor2Label.Text = "Sub-Expr. 2:";
            this.internalSensor2Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // internalSensor3Label
            // 
            this.internalSensor3Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor3Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.internalSensor3Label.Location = new System.Drawing.Point(19, 168);
            this.internalSensor3Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.internalSensor3Label.Name = "internalSensor3Label";
            this.internalSensor3Label.Size = new System.Drawing.Size(87, 19);
            this.internalSensor3Label.TabIndex = 0;
            this.internalSensor3Label.Text = "Sub-Expr. 3:";
            this.internalSensor3Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // internalSensor1Label
            // 
            this.internalSensor1Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor1Label.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.internalSensor1Label.Location = new System.Drawing.Point(19, 112);
            this.internalSensor1Label.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.internalSensor1Label.Name = "internalSensor1Label";
            this.internalSensor1Label.Size = new System.Drawing.Size(87, 19);
            this.internalSensor1Label.TabIndex = 0;
            this.internalSensor1Label.Text = "Sub-Expr. 1:";
            this.internalSensor1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // internalSensor1CompensationLabel
            // 
            this.internalSensor1CompensationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.internalSensor1CompensationLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor1CompensationLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.internalSensor1CompensationLabel.Location = new System.Drawing.Point(702, 112);
            this.internalSensor1CompensationLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.internalSensor1CompensationLabel.Name = "internalSensor1CompensationLabel";
            this.internalSensor1CompensationLabel.Size = new System.Drawing.Size(73, 19);
            this.internalSensor1CompensationLabel.TabIndex = 6;
            this.internalSensor1CompensationLabel.Text = "()";
            this.internalSensor1CompensationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // internalSensor2CompensationLabel
            // 
            this.internalSensor2CompensationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.internalSensor2CompensationLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor2CompensationLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.internalSensor2CompensationLabel.Location = new System.Drawing.Point(702, 140);
            this.internalSensor2CompensationLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.internalSensor2CompensationLabel.Name = "internalSensor2CompensationLabel";
            this.internalSensor2CompensationLabel.Size = new System.Drawing.Size(73, 19);
            this.internalSensor2CompensationLabel.TabIndex = 6;
            this.internalSensor2CompensationLabel.Text = "()";
            this.internalSensor2CompensationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // internalSensor3CompensationLabel
            // 
            this.internalSensor3CompensationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.internalSensor3CompensationLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internalSensor3CompensationLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.internalSensor3CompensationLabel.Location = new System.Drawing.Point(702, 168);
            this.internalSensor3CompensationLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.internalSensor3CompensationLabel.Name = "internalSensor3CompensationLabel";
            this.internalSensor3CompensationLabel.Size = new System.Drawing.Size(73, 19);
            this.internalSensor3CompensationLabel.TabIndex = 6;
            this.internalSensor3CompensationLabel.Text = "()";
            this.internalSensor3CompensationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // expressionTypeLabel
            // 
            this.expressionTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.expressionTypeLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expressionTypeLabel.Location = new System.Drawing.Point(668, 20);
            this.expressionTypeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.expressionTypeLabel.Name = "expressionTypeLabel";
            this.expressionTypeLabel.Size = new System.Drawing.Size(107, 19);
            this.expressionTypeLabel.TabIndex = 6;
            this.expressionTypeLabel.Text = "( Temperature )";
            this.expressionTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ImportTransducerForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(223)))), ((int)(((byte)(227)))));
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(794, 698);
            this.ControlBox = false;
            this.Controls.Add(this.internalSensor3CompensationLabel);
            this.Controls.Add(this.internalSensor2CompensationLabel);
            this.Controls.Add(this.expressionTypeLabel);
            this.Controls.Add(this.internalSensor1CompensationLabel);
            this.Controls.Add(this.sensorGroupBox);
            this.Controls.Add(this.fbgGroupBox);
            this.Controls.Add(this.constantGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.internalSensor3TextBox);
            this.Controls.Add(this.internalSensor2TextBox);
            this.Controls.Add(this.internalSensor1TextBox);
            this.Controls.Add(this.internalSensor3Label);
            this.Controls.Add(this.internalSensor1Label);
            this.Controls.Add(this.internalSensor2Label);
            this.Controls.Add(this.expressionTextBox);
            this.Controls.Add(this.expressionLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.idTextBox);
            this.Controls.Add(this.idLabel);
            this.Controls.Add(this.modelTextBox);
            this.Controls.Add(this.modelLabel);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.Name = "ImportTransducerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " Import Sensor";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImportTransducerForm_KeyDown);
            this.constantGroupBox.ResumeLayout(false);
            this.constantGroupBox.PerformLayout();
            this.fbgGroupBox.ResumeLayout(false);
            this.sensorGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Private Fields

        private TransducerManager mTransducerManager;
        private ModuleManager mModuleManager;

        private SensorTemplate mSensorTemplate;

        /// <summary>
        /// Fixed row counts of the designer layout. The template may have at most this many
        /// constants, peaks, external sensors and sub-expressions, because every loop indexes these
        /// arrays directly.
        /// </summary>
        private const int mDefaultConstantCount    = 12;
        private const int mDefaultPeakCount        = 4;
        private const int mDefaultSensorCount      = 4;
        private const int mDefaultSubExpressionCount = 3;

        private System.ComponentModel.IContainer components;
        private Label modelLabel;
        private TextBox modelTextBox;
        private Label descriptionLabel;
        private TextBox descriptionTextBox;
        private Label expressionLabel;
        private TextBox expressionTextBox;
        private Button cancelButton;
        private Button okButton;
        private GroupBox constantGroupBox;
        private Label constant1Label;
        private TextBox constant1TextBox;
        private Label constant10Label;
        private Label constant9Label;
        private Label constant8Label;
        private Label constant7Label;
        private Label constant6Label;
        private Label constant5Label;
        private Label constant4Label;
        private Label constant3Label;
        private Label constant2Label;
        private TextBox constant10TextBox;
        private TextBox constant9TextBox;
        private TextBox constant8TextBox;
        private TextBox constant7TextBox;
        private TextBox constant5TextBox;
        private TextBox constant4TextBox;
        private TextBox constant3TextBox;
        private TextBox constant2TextBox;
        private TextBox constant6TextBox;
        private Label idLabel;
        private TextBox idTextBox;
        private GroupBox fbgGroupBox;
        private Label fbg4Label;
        private Label fbg3Label;
        private Label fbg2Label;
        private Label fbg1Label;
        private ComboBox fbg4ComboBox;
        private ComboBox fbg3ComboBox;
        private ComboBox fbg2ComboBox;
        private ComboBox fbg1ComboBox;
        private GroupBox sensorGroupBox;
        private ComboBox sensor4ComboBox;
        private ComboBox sensor3ComboBox;
        private ComboBox sensor2ComboBox;
        private ComboBox sensor1ComboBox;
        private Label sensor4Label;
        private Label sensor3Label;
        private Label sensor2Label;
        private Label sensor1Label;
        private Label sensor3TypeLabel;
        private Label sensor2TypeLabel;
        private Label sensor1TypeLabel;
        private Label sensor4TypeLabel;
        private TextBox internalSensor1TextBox;
        private TextBox internalSensor2TextBox;
        private TextBox internalSensor3TextBox;
        private Label internalSensor2Label;
        private Label internalSensor3Label;
        private Label internalSensor1Label;
        private Label internalSensor1CompensationLabel;
        private Label internalSensor2CompensationLabel;
        private Label internalSensor3CompensationLabel;
        private Label expressionTypeLabel;
        private PortComboBox port4ComboBox;
        private PortComboBox port3ComboBox;
        private PortComboBox port2ComboBox;
        private PortComboBox port1ComboBox;
        private Label fbgSelectionLabel;
        private Label channelSelectionLabel;
        private Label[] subExpressionLabels     = new Label[mDefaultSubExpressionCount];
        private Label[] subExpressionTypeLabels = new Label[mDefaultSubExpressionCount];
        private TextBox[] subExpressionTextBoxes = new TextBox[mDefaultSubExpressionCount];

        private Label[] constantLabels = new Label[mDefaultConstantCount];
        private TextBox[] constantTextBoxes = new TextBox[mDefaultConstantCount];
        private Label fbg4DescriptionLabel;
        private Label fbg3DescriptionLabel;
        private Label fbg2DescriptionLabel;
        private Label fbg1DescriptionLabel;
        private Label[] fbgLabels = new Label[mDefaultPeakCount];
        private Label[] fbgDescriptionLabels = new Label[mDefaultPeakCount];
        private ComboBox[] fbgComboBoxes = new ComboBox[mDefaultPeakCount];
        private PortComboBox[] portComboBoxes = new PortComboBox[mDefaultPeakCount];
        private Label[] sensorLabels = new Label[mDefaultSensorCount];
        private Label[] sensorTypeLabels = new Label[mDefaultSensorCount];
        private ComboBox[] sensorComboBoxes = new ComboBox[mDefaultSensorCount];
        private Label constant12Label;
        private Label constant11Label;
        private TextBox constant12TextBox;
        private TextBox constant11TextBox;

        #endregion

    }
}
