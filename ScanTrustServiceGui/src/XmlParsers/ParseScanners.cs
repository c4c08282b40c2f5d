using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ScanTrustServiceGui.DataTypes;

namespace ScanTrustServiceGui.XmlParsers
{
    /// <summary>
    /// Fills the scanner combo box from the scanners XML, e.g.
    /// &lt;Scanners&gt;&lt;Scanner Id="1" Name="Scanner 1" /&gt;&lt;/Scanners&gt;.
    /// </summary>
    public class ParseScanners
    {
        /// <summary>
        /// The scanner to select after parsing, matched by id; null selects the first one.
        /// </summary>
        public Scanner CurrentScanner { get; set; }

        public ComboBox ComboBox { get; set; }

        /// <summary>
        /// Shows the name of the selected scanner.
        /// </summary>
        public Label Label { get; set; }

        /// <summary>
        /// Binds the combo box so that SelectedValue is the scanner id. A CurrentScanner that is
        /// not in the list selects nothing.
        /// </summary>
        public void Parse(string xml)
        {
            var scanners = XDocument.Parse(xml).Root.Elements("Scanner")
                .Select(s => new Scanner { Id = (int)s.Attribute("Id"), Name = (string)s.Attribute("Name") })
                .ToList();

            ComboBox.DisplayMember = "Name";
            ComboBox.ValueMember = "Id";
            ComboBox.DataSource = scanners;

            var selected = CurrentScanner == null
                ? scanners.FirstOrDefault()
                : scanners.FirstOrDefault(s => s.Id == CurrentScanner.Id);
            ComboBox.SelectedIndex = scanners.IndexOf(selected);
            Label.Text = selected == null ? "" : selected.Name;
        }
    }
}
