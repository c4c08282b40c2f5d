using System.Windows.Forms;
using System.Xml.Linq;

namespace ScanTrustServiceGui.XmlParsers
{
    /// <summary>
    /// Builds the test tabs from the layout XML: a tab page for each Tab and a button for each
    /// Test, e.g. &lt;Layout&gt;&lt;Tab Name="Calibration"&gt;&lt;Test Id="101" Name="Camera
    /// calibration" ToolTip="Calibrates the cameras" Async="true" /&gt;&lt;/Tab&gt;&lt;/Layout&gt;.
    /// </summary>
    public class ParseLayout
    {
        public StartTestHandler StartTest { get; set; }

        public TabControl TabControl { get; set; }

        public ToolTip ToolTip { get; set; }

        /// <summary>
        /// Adds the tabs to TabControl; XML that does not parse throws.
        /// </summary>
        public void Parse(string xml)
        {
            foreach (var tab in XDocument.Parse(xml).Root.Elements("Tab"))
            {
                var page = new TabPage((string)tab.Attribute("Name"));
                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
                foreach (var test in tab.Elements("Test"))
                {
                    var id = (int)test.Attribute("Id");
                    var name = (string)test.Attribute("Name");
                    var async = (bool?)test.Attribute("Async") ?? false;
                    var button = new Button { Text = name, AutoSize = true };
                    button.Click += delegate { StartTest(id, name, async); };
                    ToolTip.SetToolTip(button, (string)test.Attribute("ToolTip"));
                    panel.Controls.Add(button);
                }
                page.Controls.Add(panel);
                TabControl.TabPages.Add(page);
            }
        }
    }
}
