using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LanraTix.WinApps.Enlight.Controls;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// What the dialogs and controls share through the main window: the on-screen keyboard and
    /// keypad, arrow-key stepping, the default folders, the colours and the list views' handlers.
    /// </summary>
    public partial class Sensomatic3000
    {
        #region Fields

        /// <summary>
        /// Folder of the data logs; the sound files ship beside the program.
        /// </summary>
        internal static readonly string DefaultPathData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanraTix\\ENLIGHT\\Data");
        internal static readonly string DefaultPathSound = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sounds");
        /// <summary>
        /// Folder of the configuration files; the current one is Enlight.dortevik there.
        /// </summary>
        internal static readonly string DefaultPathConfiguration = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanraTix\\ENLIGHT\\Configuration");

        /// <summary>
        /// One colour per channel, by ChannelIndex.
        /// </summary>
        internal static readonly Color[] WaveformPlotColors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange };

        internal static readonly Color mAlertBackColor = Color.LightPink;
        internal static readonly Color mAlertForeColor = Color.Red;
        internal static readonly Color mFillNormalBackColor = Color.LimeGreen;
        internal static readonly Color mFillWarningBackColor = Color.Gold;

        /// <summary>
        /// Drag to scroll the spectral peak lists (touch screens have no scroll wheel); one drag
        /// at a time, so the drag state is shared.
        /// </summary>
        internal readonly MouseEventHandler mListViewMouseDownEventHandler = ListView_MouseDown;
        internal readonly MouseEventHandler mListViewMouseMoveEventHandler = ListView_MouseMove;
        internal readonly MouseEventHandler mListViewMouseUpEventHandler = ListView_MouseUp;
        private static int mListViewDragY = -1;
        private static int mListViewDragTopIndex;

        #endregion //Fields

        #region Internal Methods

        /// <summary>
        /// Shows the on-screen keyboard over the text box's text, captioned with its Tag.
        /// Returns the edited text, or null when cancelled.
        /// </summary>
        internal static string ShowKeyboard(TextBox textBox, bool capsLock = false, bool multiline = false)
        {
            using (KeyboardForm keyboard = new KeyboardForm(textBox.Tag as string ?? string.Empty, textBox.Text, capsLock, multiline))
                return keyboard.ShowDialog(textBox.FindForm()) == DialogResult.OK ? keyboard.InputText : null;
        }

        /// <summary>
        /// Shows the on-screen keypad over the control's text, captioned with its Tag. Returns the
        /// edited text, or null when cancelled.
        /// </summary>
        internal static string ShowKeypad(Control control, bool allowNegative, bool allowDecimal, bool password = false)
        {
            using (KeyboardForm keypad = new KeyboardForm(control.Tag as string ?? string.Empty, control.Text, allowNegative, allowDecimal, password))
                return keypad.ShowDialog(control.FindForm()) == DialogResult.OK ? keypad.InputText : null;
        }

        /// <summary>
        /// Up and Down step the text box's number by one unit of its last decimal place, kept
        /// within minimum..maximum and shown with that many decimals; text that is no number
        /// steps from 0. Returns true when the key was such a step.
        /// </summary>
        internal static bool IncrementTextBoxValue(TextBox textBox, Keys keyData, double minimum, double maximum, byte decimals)
        {
            if (keyData != Keys.Up && keyData != Keys.Down)
                return false;

            double value;
            double.TryParse(textBox.Text, out value);
            double step = Math.Pow(10, -decimals);
            value = Math.Max(minimum, Math.Min(maximum, keyData == Keys.Up ? value + step : value - step));
            textBox.Text = value.ToString("F" + decimals);
            textBox.SelectionStart = textBox.TextLength;
            return true;
        }

        /// <summary>
        /// Draws the list view double-buffered, so that frequent updates do not flicker.
        /// </summary>
        internal static void SetExStyles(ListView listView)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(listView, true, null);
        }

        #endregion //Internal Methods

        #region Event Handlers

        internal static void TextBox_Click(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            SetChangedText(textBox, ShowKeyboard(textBox));
        }

        internal static void IntegerTextBox_Click(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            SetChangedText(textBox, ShowKeypad(textBox, false, false));
        }

        internal static void numericTextBox_Click(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            SetChangedText(textBox, ShowKeypad(textBox, true, true));
        }

        private static void SetChangedText(TextBox textBox, string text)
        {
            if (text != null && text != textBox.Text)
                textBox.Text = text;
        }

        private static void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            ListView listView = (ListView)sender;
            mListViewDragY = e.Y;
            mListViewDragTopIndex = listView.TopItem != null ? listView.TopItem.Index : 0;
        }

        private static void ListView_MouseMove(object sender, MouseEventArgs e)
        {
            ListView listView = (ListView)sender;
            if (mListViewDragY < 0 || e.Button != MouseButtons.Left || listView.Items.Count == 0)
                return;

            int rowHeight = Math.Max(1, listView.GetItemRect(0).Height);
            int index = mListViewDragTopIndex + (mListViewDragY - e.Y) / rowHeight;
            listView.TopItem = listView.Items[Math.Max(0, Math.Min(listView.Items.Count - 1, index))];
        }

        private static void ListView_MouseUp(object sender, MouseEventArgs e)
        {
            mListViewDragY = -1;
        }

        #endregion //Event Handlers
    }
}
