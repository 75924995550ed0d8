/*
 * The search box is built from a borderless text box, a grey prompt label laid over it and two
 * buttons. Focus and text changes all go through RefreshPrompt, which decides whether the prompt
 * covers the text box. Enter and the search button raise the same event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SEM.AutoBid.UI
{
    /// <summary>
    /// A search box: Enter or the search button raises SearchButtonClicked with the text, the
    /// clear button empties it and raises ClearButtonClicked. NullValuePrompt is shown in grey
    /// while the box is empty and not focused.
    /// </summary>
    public class SearchTextBox : UserControl
    {
        private readonly TextBox textBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        /// <summary>
        /// The label fills the same area as the text box, so it hides the text box only while it is
        /// in front.
        /// </summary>
        private readonly Label prompt = new Label { ForeColor = SystemColors.GrayText, Dock = DockStyle.Fill, AutoSize = false };
        private readonly Button searchButton = new Button { Text = "搜索", Dock = DockStyle.Right, Width = 44, FlatStyle = FlatStyle.Flat };
        private readonly Button clearButton = new Button { Text = "×", Dock = DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat };

        public SearchTextBox()
        {
            BorderStyle = BorderStyle.FixedSingle;
            Height = 22;
            Controls.Add(prompt);
            Controls.Add(textBox);
            Controls.Add(clearButton);
            // Added last, so it docks first at the far right; the clear button sits to its left
            // and the two Fill controls share what is left.
            Controls.Add(searchButton);
            // Focusing the text box fires GotFocus, and RefreshPrompt then hides the label.
            prompt.Click += (s, e) => textBox.Focus();
            textBox.GotFocus += (s, e) => RefreshPrompt();
            textBox.LostFocus += (s, e) => RefreshPrompt();
            textBox.TextChanged += (s, e) => RefreshPrompt();
            textBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Stops the key from going on to the text box as a key press once the search
                    // runs.
                    e.SuppressKeyPress = true;
                    OnSearch();
                }
            };
            searchButton.Click += (s, e) => OnSearch();
            clearButton.Click += (s, e) =>
            {
                // Clearing fires TextChanged, which refreshes the prompt; no search event is
                // raised.
                textBox.Clear();
                if (ClearButtonClicked != null)
                {
                    ClearButtonClicked();
                }
            };
        }

        public event Action<string> SearchButtonClicked;

        public event Action ClearButtonClicked;

        public string NullValuePrompt
        {
            get { return prompt.Text; }
            set
            {
                prompt.Text = value;
                RefreshPrompt();
            }
        }

        /// <summary>
        /// Reads and writes the inner text box, not the UserControl's own text.
        /// </summary>
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        private void OnSearch()
        {
            if (SearchButtonClicked != null)
            {
                SearchButtonClicked(textBox.Text);
            }
        }

        private void RefreshPrompt()
        {
            // The prompt shows only while the box is empty and unfocused; typing or focusing hides
            // it.
            prompt.Visible = textBox.Text.Length == 0 && !textBox.Focused;
            if (prompt.Visible)
            {
                prompt.BringToFront();
            }
        }
    }
}
