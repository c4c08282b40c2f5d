/*
 * Tests the scanner and layout XML parsers and the password dialog on real WinForms controls,
 * without the main window. Scanner tests parse a fixed two-scanner list and check which entry a
 * remembered id selects; layout tests click the generated buttons and record what the handler
 * receives; the dialog test reads the shown messages from ui.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ScanTrustServiceGui.DataTypes;
using ScanTrustServiceGui.Dialogs;
using ScanTrustServiceGui.XmlParsers;
using Xunit;

namespace Tests
{
    public class GuiPartsTests
    {
        private const string ScannersXml = "<Scanners><Scanner Id=\"1\" Name=\"Scanner 1\" /><Scanner Id=\"2\" Name=\"Scanner 2\" /></Scanners>";

        /// <summary>
        /// Adds the combo box to a form before parsing so it has a binding context; without one the
        /// DataSource binding does not take effect and SelectedValue stays unset.
        /// </summary>
        private static ParseScanners Scanners(Form form, Scanner current)
        {
            var parser = new ParseScanners { ComboBox = new ComboBox(), Label = new Label(), CurrentScanner = current };
            form.Controls.Add(parser.ComboBox);
            parser.Parse(ScannersXml);
            return parser;
        }

        [Fact]
        public void ScannerChoiceIsKeptByIdAcrossRefresh()
        {
            using (var form = new Form())
            {
                // Only Id is set: the selection is matched by id, and the name comes from the
                // parsed list.
                var parser = Scanners(form, new Scanner { Id = 2 });

                Assert.Equal(2, parser.ComboBox.SelectedValue);
                Assert.Equal("Scanner 2", ((Scanner)parser.ComboBox.SelectedItem).Name);
                Assert.Equal("Scanner 2", parser.Label.Text);
            }
        }

        [Fact]
        public void CommandLineIdNotConnectedSelectsNothing()
        {
            using (var form = new Form())
            {
                // Id 7 is not in the XML, so the lookup yields null and IndexOf(null) gives -1.
                var parser = Scanners(form, new Scanner { Id = 7 });

                Assert.Equal(-1, parser.ComboBox.SelectedIndex);
                Assert.Null(parser.ComboBox.SelectedValue);
            }
        }

        [Fact]
        public void LayoutBecomesTabsAndButtonsThatStartTests()
        {
            var started = new List<string>();
            var parser = new ParseLayout
            {
                TabControl = new TabControl(),
                ToolTip = new ToolTip(),
                StartTest = (id, name, async) => started.Add(id + " " + name + " " + async)
            };
            using (var form = new Form())
            {
                form.Controls.Add(parser.TabControl);
                // Showing the form creates the buttons and makes them visible, which PerformClick
                // needs before it raises Click.
                form.Show();

                // The Motor tab has no Test elements and still becomes an empty page.
                parser.Parse("<Layout><Tab Name=\"Calibration\"><Test Id=\"101\" Name=\"Camera\" ToolTip=\"Calibrates\" Async=\"true\" />" +
                             "<Test Id=\"102\" Name=\"Light\" ToolTip=\"Checks\" Async=\"false\" /></Tab><Tab Name=\"Motor\" /></Layout>");

                Assert.Equal(new[] { "Calibration", "Motor" }, parser.TabControl.TabPages.Cast<TabPage>().Select(p => p.Text));
                // Controls[0] of each page is the flow panel Parse adds, holding the buttons in
                // XML order.
                var buttons = parser.TabControl.TabPages[0].Controls[0].Controls.Cast<Button>().ToList();
                Assert.Equal(new[] { "Camera", "Light" }, buttons.Select(b => b.Text));
                Assert.Equal("Checks", parser.ToolTip.GetToolTip(buttons[1]));
                buttons[0].PerformClick();
                buttons[1].PerformClick();
                // Async is formatted by bool.ToString, hence True and False.
                Assert.Equal(new[] { "101 Camera True", "102 Light False" }, started);
            }
        }

        [Fact]
        public void LayoutThatDoesNotParseThrows()
        {
            var parser = new ParseLayout { TabControl = new TabControl(), ToolTip = new ToolTip() };

            // The unclosed elements make XDocument.Parse throw before any tab is added.
            Assert.Throws<XmlException>(() => parser.Parse("<Layout><Tab Name=\"A\">"));
        }

        [Fact]
        public void PasswordDialogRefusesWrongPasswordAndAcceptsRightOneInAnotherCase()
        {
            using (var ui = new Ui())
            using (var dialog = new EnterPasswordDialog())
            {
                dialog.Show();
                var box = dialog.Controls.OfType<TextBox>().Single();
                var ok = (Button)dialog.AcceptButton;

                // A wrong password shows one message and leaves DialogResult at None, so the
                // dialog stays open.
                box.Text = "wrong";
                ok.PerformClick();
                Assert.Single(ui.Messages);
                Assert.Equal(DialogResult.None, dialog.DialogResult);

                // The upper-case form is expected to pass, so the check ignores case.
                box.Text = "SERVICE";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
        }
    }
}
