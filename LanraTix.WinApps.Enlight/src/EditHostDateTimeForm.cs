/*
 * Implements a dialog for entering a date, a time and a time zone. The constructor fills the five
 * numeric boxes with the current local time. Every edit re-checks the changed box's range, colours
 * it pink on failure, and enables OK only while all five boxes are valid. On touch screens,
 * tapping a box opens a keypad; otherwise arrow-style keys are passed to a shared increment
 * helper. Callers read the result through the DateTime and TimeZone properties after the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanraTix.Instrumentation.HostEnvironment;

namespace LanraTix.WinApps.Enlight
{
  public partial class EditHostDateTimeForm : EnlightFormBase
  {
    #region Private Members

    /// <summary>
    /// Host that supplies the time zone list and the current zone; it is stored here and read in
    /// OnLoad.
    /// </summary>
    EnlightHostBase mEnlightHost = null;

    #endregion

    #region Constructors

    internal EditHostDateTimeForm(EnlightHostBase enlightHost, bool touchScreenEnabled)
      : base(touchScreenEnabled)
    {
      InitializeComponent();

      mEnlightHost = enlightHost;

      DateTime now = DateTime.Now;
      // Each Text assignment raises TextChanged, so every box is validated and the OK button state
      // is set before the form is shown.
      monthTextBox.Text = now.Month.ToString();
      dayTextBox.Text = now.Day.ToString();
      yearTextBox.Text = now.Year.ToString();
      hourTextBox.Text = now.Hour.ToString();
      // Minutes are padded to two digits, so 5 is shown as "05"; the hour is left unpadded.
      minuteTextBox.Text = now.Minute.ToString("d2");
    }

    #endregion

    #region Internal Properties

    /// <summary>
    /// Builds the value from the five boxes, taking seconds from the clock at the moment of
    /// reading.
    /// </summary>
    internal DateTime DateTime
    {
      get
      {
        DateTime dateTime = DateTime.MinValue;

        try
        {
          dateTime = new DateTime(Convert.ToInt32(yearTextBox.Text),
                                  Convert.ToInt32(monthTextBox.Text),
                                  Convert.ToInt32(dayTextBox.Text),
                                  Convert.ToInt32(hourTextBox.Text),
                                  Convert.ToInt32(minuteTextBox.Text),
                                  DateTime.Now.Second);
        }
        catch
        {
        }

        return dateTime;
      }
    }

    internal EnlightHostBase.TimeZoneRegistryData TimeZone
    {
      get
      {
        return (EnlightHostBase.TimeZoneRegistryData)timeZoneComboBox.SelectedItem;
      }
    }

    #endregion

    #region Protected Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // DataSource must be set before SelectedItem, because binding replaces the list that the
      // selection is matched against.
      timeZoneComboBox.DataSource = mEnlightHost.TimeZones;
      timeZoneComboBox.SelectedItem = mEnlightHost.CurrentTimeZone;
    }

    protected override void ConfigureForInputDevice(bool touchScreenEnabled)
    {
      // Tooltips show only for mouse and keyboard use; the tap-to-edit handlers below are attached
      // only for touch screens.
      toolTip.Active = !touchScreenEnabled;

      if (touchScreenEnabled)
      {
        EventHandler textBoxClickEventHandler = new EventHandler(this.textBox_Click);
        monthTextBox.Click += textBoxClickEventHandler;
        dayTextBox.Click += textBoxClickEventHandler;
        yearTextBox.Click += textBoxClickEventHandler;
        hourTextBox.Click += textBoxClickEventHandler;
        minuteTextBox.Click += textBoxClickEventHandler;
      }
    }

    #endregion
  
    #region Event Procedures

    private void textBox_Click(object sender, EventArgs e)
    {
      TextBox senderTextBox = (TextBox)sender;
      string input = Sensomatic3000.ShowKeypad(senderTextBox, false, false, false);

      // A null result or unchanged text leaves the box alone, so TextChanged fires only on a real
      // edit.
      if ((input != null) && (input != senderTextBox.Text))
        senderTextBox.Text = input;
    }

    private void textBox_TextChanged(object sender, EventArgs e)
    {
      TextBox senderTextBox = (TextBox)sender;

      try
      {
        // Non-numeric or empty text makes Convert.ToInt32 throw, and the catch below turns the box
        // pink.
        int value = Convert.ToInt32(senderTextBox.Text);

        if ((sender == monthTextBox) && ((value < 1) || (value > 12)))
          throw new Exception("Month must be between 1 and 12");

        if ((sender == dayTextBox) && ((value < 1) || (value > 31)))
          throw new Exception("Day must be between 1 and 31");

        if ((sender == yearTextBox) && (value < 2009))
          throw new Exception("Year must be greater than or equal to 2008");

        if ((sender == hourTextBox) && ((value < 0) || (value > 23)))
          throw new Exception("Hour must be between 0 and 23");

        if ((sender == minuteTextBox) && ((value < 0) || (value > 59)))
          throw new Exception("Minutes must be between 0 and 59");

        senderTextBox.BackColor = SystemColors.Window;
      }
      catch
      {
        senderTextBox.BackColor = System.Drawing.Color.Pink;
      }

      // TextBox back colour is the validity flag, so a box never edited still counts as valid at
      // its default Window colour.
      okButton.Enabled = (monthTextBox.BackColor == SystemColors.Window) &&
                         (dayTextBox.BackColor == SystemColors.Window) &&
                         (yearTextBox.BackColor == SystemColors.Window) &&
                         (hourTextBox.BackColor == SystemColors.Window) &&
                         (minuteTextBox.BackColor == SystemColors.Window);
    }

    private void textBox_Leave(object sender, EventArgs e)
    {
      TextBox senderTextBox = (TextBox)sender;

      // Only a valid minute box is rewritten, padding "7" to "07"; invalid text is left for the
      // user to correct.
      if ((senderTextBox.BackColor == SystemColors.Window) && ((sender != monthTextBox) && (sender != dayTextBox) && (sender != yearTextBox) && (sender != hourTextBox)) && (sender == minuteTextBox))
        minuteTextBox.Text = Convert.ToInt32(minuteTextBox.Text).ToString("d2");
    }

    private void inputTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      _ = (TextBox)sender;

      double rangeLow = 0;
      double rangeHigh = 0;
      byte numDecimalPlaces = 0;

      if (sender == monthTextBox)
      {
        rangeLow = 1;
        rangeHigh = 12;
      }
      else if (sender == dayTextBox)
      {
        rangeLow = 1;
        rangeHigh = 31;
      }
      else if (sender == yearTextBox)
      {
        // Year has no upper limit, so positive infinity is passed as the high bound.
        rangeLow = 2009;
        rangeHigh = double.PositiveInfinity;
      }
      else if (sender == hourTextBox)
      {
        rangeLow = 0;
        rangeHigh = 23;
      }
      else if (sender == minuteTextBox)
      {
        rangeLow = 0;
        rangeHigh = 59;
      }

      // When the helper returns true, the key press is suppressed, so the key does not also reach
      // the box as typed text.
      e.SuppressKeyPress = Sensomatic3000.IncrementTextBoxValue((TextBox)sender, e.KeyData, rangeLow, rangeHigh, numDecimalPlaces);
    }

    #endregion
  }
}
