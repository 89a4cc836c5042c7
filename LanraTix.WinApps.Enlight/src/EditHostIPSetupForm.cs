/*
 * Implements a dialog for editing the host's DHCP flag, IP address, subnet mask, default gateway
 * and machine name. The constructor loads the given values, and each Text assignment triggers
 * validation. IP fields must parse as an address with four dotted parts, and the machine name must
 * not be empty. Ticking DHCP disables the three address boxes. OK is enabled only while all four
 * boxes are valid, and callers read the edited values through the read-only properties.
 */
using System;
using System.Windows.Forms;

namespace LanraTix.WinApps.Enlight
{
  public partial class EditHostIPSetupForm : EnlightFormBase
  {
    #region Constructors

    /// <summary>
    /// Builds the controls only; the public constructor chains here before it loads any values.
    /// </summary>
    private EditHostIPSetupForm(bool touchScreenEnabled)
      : base(touchScreenEnabled)
    {
      InitializeComponent();
    }

    internal EditHostIPSetupForm(bool dhcpEnabled, string ipAddress, string subnetMask, string defaultGateway, string machineName, bool touchscreenEnabled)
      : this(touchscreenEnabled)
    {
      // Setting Checked raises CheckedChanged, which applies the enabled state; OnLoad applies it
      // again once the form is loaded.
      dhcpCheckBox.Checked = dhcpEnabled;
      ipAddressTextBox.Text = ipAddress;
      subnetMaskTextBox.Text = subnetMask;
      defaultGatewayTextBox.Text = defaultGateway;
      machineNameTextBox.Text = machineName;
    }

    #endregion

    #region Internal Properties

    internal bool DhcpEnabled
    {
      get
      {
        return dhcpCheckBox.Checked;
      }
    }

    /// <summary>
    /// Returns the text as typed; Leave rewrites a valid address into the form produced by
    /// IPAddress.ToString.
    /// </summary>
    internal string IPAddress
    {
      get
      {
        return ipAddressTextBox.Text;
      }
    }

    internal string SubnetMask
    {
      get
      {
        return subnetMaskTextBox.Text;
      }
    }

    internal string DefaultGateway
    {
      get
      {
        return defaultGatewayTextBox.Text;
      }
    }

    internal string MachineName
    {
      get
      {
        return machineNameTextBox.Text;
      }
    }

    #endregion

    #region Private Methods

    private void ConfigureControls()
    {
      ipAddressTextBox.Enabled = !dhcpCheckBox.Checked;
      subnetMaskTextBox.Enabled = !dhcpCheckBox.Checked;
      defaultGatewayTextBox.Enabled = !dhcpCheckBox.Checked;
    }

    #endregion

    #region Protected Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      ConfigureControls();
    }

    protected override void ConfigureForInputDevice(bool touchScreenEnabled)
    {
      toolTip.Active = !touchScreenEnabled;

      if (touchScreenEnabled)
      {
        EventHandler textBoxClickEventHandler = new EventHandler(this.textBox_Click);
        ipAddressTextBox.Click += textBoxClickEventHandler;
        subnetMaskTextBox.Click += textBoxClickEventHandler;
        defaultGatewayTextBox.Click += textBoxClickEventHandler;
        machineNameTextBox.Click += textBoxClickEventHandler;
      }
    }
    #endregion

    #region Event Procedures

    private void textBox_Click(object sender, EventArgs e)
    {
      TextBox senderTextBox = (TextBox)sender;

      string input = null;
      // The machine name gets a full keyboard, and the address fields get a keypad.
      if (sender == machineNameTextBox)
        input = Sensomatic3000.ShowKeyboard(senderTextBox, true);
      else
        input = Sensomatic3000.ShowKeypad(senderTextBox, false, true, false);

      if ((input != null) && (input != senderTextBox.Text))
        senderTextBox.Text = input;
    }

    private void textBox_TextChanged(object sender, EventArgs e)
    {
      TextBox senderTextBox = (TextBox)sender;

      try
      {
        if (sender == machineNameTextBox)
        {
          if (string.IsNullOrEmpty(machineNameTextBox.Text))
            throw new Exception("A Machine Name must be specified.");
        }
        else
        {
          System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(senderTextBox.Text);

          // IPAddress.Parse accepts short forms such as "192.168.1", so the dot count requires all
          // four octets; that text turns pink.
          if (senderTextBox.Text.Split('.').Length != 4)
            throw new Exception("IP Address must contain all 4 octets.");
        }

        senderTextBox.BackColor = System.Drawing.SystemColors.Window;
      }
      catch
      {
        senderTextBox.BackColor = System.Drawing.Color.Pink;
      }

      // The address boxes still count here while DHCP has disabled them, so an invalid disabled
      // box keeps OK off.
      okButton.Enabled = (ipAddressTextBox.BackColor == System.Drawing.SystemColors.Window) &&
                         (subnetMaskTextBox.BackColor == System.Drawing.SystemColors.Window) &&
                         (defaultGatewayTextBox.BackColor == System.Drawing.SystemColors.Window) &&
                         (machineNameTextBox.BackColor == System.Drawing.SystemColors.Window);
    }

    private void textBox_Leave( object sender, EventArgs e)
    {
      TextBox senderTextBox = (TextBox)sender;

      try
      {
        // If Parse throws here, or the machine name is blank, the catch marks the box invalid and
        // turns OK off directly.
        if ((sender != machineNameTextBox) && (senderTextBox.BackColor == System.Drawing.SystemColors.Window))
          senderTextBox.Text = System.Net.IPAddress.Parse(senderTextBox.Text).ToString();
        else if ((sender == machineNameTextBox) && string.IsNullOrEmpty(machineNameTextBox.Text))
          throw new Exception("Machine Name is blank");
      }
      catch
      {
        senderTextBox.BackColor = System.Drawing.Color.Pink;
        okButton.Enabled = false;
      }
    }

    private void dhcpCheckBox_CheckedChanged( object sender, EventArgs e)
    {
      ConfigureControls();
    }

    #endregion
  }
}
