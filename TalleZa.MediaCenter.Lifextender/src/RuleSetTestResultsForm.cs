/*
 * Runs a rule set against the show list from Functions.GetFreshShowList and shows which episodes
 * it would include or ignore, grouped by series in a tree. Assigning RuleSet picks the filter and
 * calls DataBind, which shows a placeholder node, disables the controls and starts a low-priority
 * thread running DataBindThreaded. That thread loads the show list once into cachedShows and
 * splits it with RulesEngine.ShouldIncludeShow. It then invokes a delegate on the UI thread that
 * builds series group nodes through AddResultNode and updates the totals. The checkbox and filter
 * handlers change the display flags and bind again against the cached list; selecting a node fills
 * the info box, and NodeSorter orders the tree by node text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalleZa.MediaCenter.Lifextender.Common;
using TalleZa.Library;
using System.Threading;

namespace TalleZa.MediaCenter.Lifextender {
    public class RuleSetTestResultsForm : BaseForm {
        private RuleSet ruleSet;
        /// <summary>
        /// Null until the first background pass loads the shows. ddlFilter_SelectedIndexChanged
        /// reads a non-null value as the sign that a first load has happened and rebinds itself.
        /// </summary>
        private List<TVShow> cachedShows = null;
        /// <summary>
        /// These flags are read by the worker thread and the results delegate.
        /// displayUnCommercialized decides whether those shows are tested at all, while the other
        /// two only decide which result list becomes tree nodes.
        /// </summary>
        private bool displayUnCommercialized = true;
        private bool displayIgnored = true;
        private bool displayIncluded = true;
        /// <summary>
        /// Maps a lowercased series title to its group node. DataBindThreaded clears it on each
        /// pass and AddResultNode fills it, and the tree's top-level result nodes are exactly its
        /// values.
        /// </summary>
        private Dictionary<string, TreeNode> groups = new Dictionary<string, TreeNode>();

        public RuleSetTestResultsForm() {
            InitializeComponent();
            // The sorter applies at every level, so series groups and the episodes inside each
            // group are both ordered by text, whatever order the dictionary yields.
            trvResults.TreeViewNodeSorter = new NodeSorter();
            ClearInfoBox();
            // Index 0 shows everything. The change handler fires here but does not bind, because
            // no shows are cached yet.
            ddlFilter.SelectedIndex = 0;
        }

        public RuleSet RuleSet {
            set {
                this.ruleSet = value;
                // Setting the index fires ddlFilter_SelectedIndexChanged. On the first assignment
                // cachedShows is still null, so that handler does not bind and DataBind below runs
                // once. Index 1 shows only included episodes and 2 only ignored ones.
                ddlFilter.SelectedIndex = ruleSet.Inclusion == RuleSetInclusion.Include ? 1 : 2;
                this.DataBind();
            }
        }

        /// <summary>
        /// Each call starts a new thread. Because the checkbox and filter stay disabled until a
        /// pass ends, the user cannot start another pass from those controls while one runs.
        /// </summary>
        public void DataBind() {
            // Nothing can be tested until a rule set has been assigned, even if the checkbox
            // handler calls this first.
            if (this.ruleSet == null) return;

            // These stay disabled until the background pass finishes and the Invoke delegate
            // re-enables them.
            chkIncludeUnCommercialized.Enabled = false;
            ddlFilter.Enabled = false;

            trvResults.SuspendLayout();
            trvResults.Nodes.Clear();
            TreeNode node = CreateInfoNode( "Running tests... please wait");
            trvResults.Nodes.Add(node);
            trvResults.ResumeLayout();

            lblTotalIncluded.Text = "       calculating...";
            lblTotalIgnored.Text = lblTotalIncluded.Text;
            // Concatenating with an empty string shows the rule set's ToString text.
            lblRuleSet.Text = ruleSet + "";

            // The worker hands its results to this window's thread, which needs the window's handle
            // before ShowDialog has made it.
            if (!IsHandleCreated) { CreateHandle(); }

            ThreadStart mt = new ThreadStart(this.DataBindThreaded);
            Thread t = new Thread(mt);
            t.Priority = ThreadPriority.Lowest;
            t.Start();
        }

        /// <summary>
        /// Runs on the worker thread and writes only groups and cachedShows. Controls are touched
        /// only inside the delegate passed to Invoke, which blocks this thread until the delegate
        /// returns.
        /// </summary>
        private void DataBindThreaded() {
            List<TVShow> includedShows = new List<TVShow>();
            List<TVShow> ignoredShows = new List<TVShow>();
            // This drops the previous pass's group nodes. The tree itself is cleared later, inside
            // the delegate, so the placeholder stays visible while the shows load.
            groups.Clear();

            // The show list is loaded once and reused, so toggling the checkbox or the filter only
            // re-runs the rules against the cached list.
            if (cachedShows == null) {
                cachedShows = Functions.GetFreshShowList(Globals.Settings, false, true, false);
            }

            foreach (TVShow show in cachedShows) {
                // Skipped shows never reach the rules, so they count in neither total.
                if (!displayUnCommercialized && show.UnCommercialized)
                    continue;
                // The rule set alone decides which of the two lists a show lands in. The include
                // and ignore filters act only later, when nodes are built.
                if (RulesEngine.ShouldIncludeShow(ruleSet, show)) {
                    // Contains means a show listed twice is counted and shown only once.
                    if (!includedShows.Contains(show))
                        includedShows.Add(show);
                } else {
                    if (!ignoredShows.Contains(show))
                        ignoredShows.Add(show);
                }
            }

            // Runs on the UI thread because tree nodes and labels must only be touched there.
            // AddResultNode fills the groups dictionary, and the tree is then rebuilt from those
            // group nodes.
            MethodInvoker showResults = delegate {
                // With filter index 1 or 2 one list is skipped here, but both list counts still go
                // into the total labels below.
                if (displayIncluded) {
                    foreach (TVShow show in includedShows) {
                        AddResultNode(show, true);
                    }
                }

                if (displayIgnored) {
                    foreach (TVShow show in ignoredShows) {
                        AddResultNode(show, false);
                    }
                }


                // update the ui

                trvResults.BeginUpdate();
                trvResults.Nodes.Clear();
                trvResults.ShowLines = true;

                List<TreeNode> list = new List<TreeNode>();
                
                // Only group nodes are added at the top level; every episode node hangs under one
                // of them.
                foreach (TreeNode node in groups.Values) {
                    list.Add(node);
                }

                trvResults.Nodes.AddRange(list.ToArray());
                

                // For example, with "show only ignored" chosen and every tested show included,
                // groups is empty, so this info node appears and CreateInfoNode hides the lines
                // again.
                if (trvResults.Nodes.Count == 0) {
                    TreeNode noResults = CreateInfoNode("There are no matching results");
                    trvResults.Nodes.Add(noResults);
                }

                // A count of 1 gives "1 included show" and 0 gives "0 included shows".
                lblTotalIncluded.Text = string.Format("      {0} included show{1}", includedShows.Count, (includedShows.Count == 1 ? string.Empty : "s"));
                lblTotalIgnored.Text = string.Format("     {0} ignored show{1}", ignoredShows.Count, (ignoredShows.Count == 1 ? string.Empty : "s"));

                lblTotalIncluded.Visible = true;
                lblTotalIgnored.Visible = true;

                chkIncludeUnCommercialized.Enabled = true;
                ddlFilter.Enabled = true;
                // Clearing the nodes drops the selection, so the info box is reset to its prompt.
                ClearInfoBox();
                trvResults.EndUpdate();
            };
            // A window closed while the shows load has no handle left, and its results are dropped.
            try { this.Invoke(showResults); } catch (InvalidOperationException) when (!IsHandleCreated) { }

        }

        /// <summary>
        /// Image index 10 is also used for series group nodes.
        /// </summary>
        private TreeNode CreateInfoNode(string text) {
            TreeNode node = new TreeNode(text);
            // Hiding lines is a side effect of building an info node. DataBindThreaded turns lines
            // back on before adding groups, and this turns them off again when only the "no
            // results" node is shown.
            trvResults.ShowLines = false;
            node.ImageIndex = 10;
            node.SelectedImageIndex = node.ImageIndex;

            return node;
        }


        /// <summary>
        /// Called once per listed show, from the results delegate on the UI thread. The show is
        /// stored in Tag so that BindInfoBox and lblTitle_Click can reach it from the selected
        /// node.
        /// </summary>
        private void AddResultNode(TVShow show, bool include) {
            TreeNode child = new TreeNode(show.ToString(true));
            // Index 0 marks an included episode and 1 an ignored one. BindInfoBox counts a series'
            // episodes by this index, so the two must stay in step.
            child.ImageIndex = include ? 0 : 1;
            child.SelectedImageIndex = child.ImageIndex;
            child.Tag = show;

            TreeNode group;
            // Series are keyed by lowercased title, so titles that differ only in case share one
            // group node. The node keeps the casing of the first show seen.
            if (groups.ContainsKey(show.SeriesTitle.ToLower())) {
                group = groups[show.SeriesTitle.ToLower()];
            } else {
                group = new TreeNode(show.SeriesTitle);
                group.ImageIndex = 10;
                group.SelectedImageIndex = group.ImageIndex;
                groups.Add(show.SeriesTitle.ToLower(), group);
                group.Expand();
            }

            group.Nodes.Add(child);
        }



        /// <summary>
        /// Resets the info box to its prompt and removes the title's tool tip and hand cursor, so
        /// the Explorer hint shows only while an episode is selected.
        /// </summary>
        private void ClearInfoBox() {
            lblTitle.Text = "Select a show to display it's info";
            lblTitle.Cursor = Cursors.Default;
            lblMetaStats.Text = string.Empty;
            lblDescription.Text = string.Empty;

            toolTip1.SetToolTip(lblTitle, "");
        }

        /// <summary>
        /// Has three cases: an info node (no children, no Tag) clears the box, an episode node
        /// shows its details, and a series node shows episode counts.
        /// </summary>
        private void BindInfoBox(TreeNode node) {
            // if there's no children, and it's no episode.. clear the info
            if (node.Nodes.Count == 0 && node.Tag == null) {
                ClearInfoBox();
                return;
            }

            // is this an episode?
            if (node.Tag is TVShow) {
                // yes, it's an episode
                lblTitle.Cursor = Cursors.Hand;
                TVShow show = node.Tag as TVShow;
                // For example, series "News" with no episode title on channel 4 gives "News -
                // channel 4".
                lblTitle.Text = string.Format("{0}{1} - channel {2}", show.SeriesTitle, (!string.IsNullOrEmpty(show.EpisodeTitle) ? " - " + show.EpisodeTitle : string.Empty), show.Channel);
                lblDescription.Text = show.EpisodeDescriptionClean;

                toolTip1.SetToolTip(lblTitle, "Click to view in Windows Explorer");
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendFormat("recorded {0}", show.StartTimeString);
                sb.AppendFormat("\nduration {0}", Functions.FormatTimeSpan(show.DurationMinutes));
                sb.AppendFormat("\n{0}", System.IO.Path.GetFileName(show.FileName));

                lblMetaStats.Text = sb.ToString();
            } else {
                //no episodes, it's a series node

                // calculate number of ignored or included
                int include = 0; int ignore = 0;
                // Any child whose image index is not 0 counts as ignored.
                foreach (TreeNode n in node.Nodes) {
                    if (n.ImageIndex == 0)
                        include ++;
                    else 
                        ignore ++;
                }

                // This runs first to reset the cursor, description and tool tip; the title and
                // stats are then overwritten.
                ClearInfoBox();

                lblTitle.Text = node.Text;
                // For example, a series with three children, two at image 0 and one at image 1,
                // reads "2 included episodes", "1 ignored episode", "3 total episodes".
                lblMetaStats.Text = string.Format("{0} included episode{1}\n{2} ignored episode{3}\n{4} total episodes",
                    include, (include == 1 ? "": "s"),
                    ignore, (ignore == 1 ? "" : "s"),
                    node.Nodes.Count);
            }
        }

        /// <summary>
        /// This rebinds even if nothing is cached yet, since DataBind returns at once until a rule
        /// set exists.
        /// </summary>
        private void chkIncludeUnCommercialized_CheckedChanged(object sender, EventArgs e) {
            this.displayUnCommercialized = chkIncludeUnCommercialized.Checked;
            DataBind();
        }

        private void trvResults_AfterSelect(object sender, TreeViewEventArgs e) {
            BindInfoBox(e.Node);
        }

        /// <summary>
        /// Opens Windows Explorer at the selected episode's recording file.
        /// </summary>
        private void lblTitle_Click(object sender, EventArgs e) {
            if (trvResults.SelectedNode == null)
                return;

            TVShow show = trvResults.SelectedNode.Tag as TVShow;

            // Series and info nodes carry no TVShow, so clicking the title does nothing for them.
            if (show == null)
                return;

            IO.SelectFileInWindowsExplorer(show.FileName);
        }

        /// <summary>
        /// Both flags are reset first, so index 0 or any index other than 1 and 2 shows both lists.
        /// </summary>
        private void ddlFilter_SelectedIndexChanged(object sender, EventArgs e) {
            displayIgnored = true;
            displayIncluded = true;
            switch (ddlFilter.SelectedIndex) {
                case 1:
                    displayIgnored = false;
                    break;
                case 2:
                    displayIncluded = false;
                    break;
            }

            // This is skipped before the first load, because the RuleSet setter binds itself.
            if (cachedShows != null)
                DataBind();
        }

        private IContainer components;
        private ImageList imageList1;
        private Label lblTotalIgnored;
        private Label lblTotalIncluded;
        private Button btnClose;
        private TreeView trvResults;
        private Panel panel1;
        private Label lblRuleSet;
        private Panel panel2;
        private CheckBox chkIncludeUnCommercialized;
        private ToolTip toolTip1;
        private Panel panel3;
        private Label lblMetaStats;
        private Panel panel4;
        private Label lblDescription;
        private Label lblTitle;
        private ComboBox ddlFilter;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// The components container holds the image list and the tool tip.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image list's first two keys give index 0 the included image and index 1 the ignored
        /// image, which AddResultNode and BindInfoBox rely on. The filter items are added in the
        /// order that indices 0, 1 and 2 expect.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RuleSetTestResultsForm));
            this.imageList1 = new ImageList(this.components);
            this.lblTotalIgnored = new Label();
            this.lblTotalIncluded = new Label();
            this.btnClose = new Button();
            this.trvResults = new TreeView();
            this.panel1 = new Panel();
            this.lblRuleSet = new Label();
            this.panel2 = new Panel();
            this.chkIncludeUnCommercialized = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.lblTitle = new Label();
            this.panel3 = new Panel();
            this.lblDescription = new Label();
            this.lblMetaStats = new Label();
            this.panel4 = new Panel();
            this.ddlFilter = new ComboBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "included.png");
            this.imageList1.Images.SetKeyName(1, "ignored.png");
            // 
            // lblTotalIgnored
            // 
            this.lblTotalIgnored.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblTotalIgnored.AutoSize = true;
            this.lblTotalIgnored.ForeColor = Color.FromArgb(228, 34, 36);
            this.lblTotalIgnored.Image = Properties.Resources.ignored;
            this.lblTotalIgnored.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblTotalIgnored.Location = new Point(66, 0);
            this.lblTotalIgnored.Name = "lblTotalIgnored";
            this.lblTotalIgnored.Size = new Size(126, 15);
            this.lblTotalIgnored.TabIndex = 5;
            this.lblTotalIgnored.Text = "       323 ignored shows";
            this.lblTotalIgnored.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblTotalIncluded
            // 
            this.lblTotalIncluded.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblTotalIncluded.AutoSize = true;
            this.lblTotalIncluded.ForeColor = Color.FromArgb(55, 123, 49);
            this.lblTotalIncluded.Image = Properties.Resources.included;
            this.lblTotalIncluded.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblTotalIncluded.Location = new Point(8, 556);
            this.lblTotalIncluded.Name = "lblTotalIncluded";
            this.lblTotalIncluded.Size = new Size(131, 15);
            this.lblTotalIncluded.TabIndex = 6;
            this.lblTotalIncluded.Text = "       956 included shows";
            this.lblTotalIncluded.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(41, 124);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(67, 28);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // trvResults
            // 
            this.trvResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.trvResults.ImageIndex = 0;
            this.trvResults.ImageList = this.imageList1;
            this.trvResults.Location = new Point(12, 81);
            this.trvResults.Name = "trvResults";
            this.trvResults.SelectedImageIndex = 0;
            this.trvResults.Size = new Size(621, 362);
            this.trvResults.TabIndex = 20;
            this.trvResults.AfterSelect += new TreeViewEventHandler(this.trvResults_AfterSelect);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.lblRuleSet);
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(645, 47);
            this.panel1.TabIndex = 10;
            // 
            // lblRuleSet
            // 
            this.lblRuleSet.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblRuleSet.AutoEllipsis = true;
            this.lblRuleSet.ForeColor = SystemColors.ControlDarkDark;
            this.lblRuleSet.Location = new Point(15, 9);
            this.lblRuleSet.Name = "lblRuleSet";
            this.lblRuleSet.Size = new Size(624, 32);
            this.lblRuleSet.TabIndex = 2;
            this.lblRuleSet.Text = "Include all TV shows where the series title is \"Seinfeld\" and the channel is 33 and the description does not contain \"soup\"";
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackColor = SystemColors.ButtonShadow;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(645, 48);
            this.panel2.TabIndex = 13;
            // 
            // chkIncludeUnCommercialized
            // 
            this.chkIncludeUnCommercialized.AutoSize = true;
            this.chkIncludeUnCommercialized.Checked = true;
            this.chkIncludeUnCommercialized.CheckState = CheckState.Checked;
            this.chkIncludeUnCommercialized.Location = new Point(15, 56);
            this.chkIncludeUnCommercialized.Name = "chkIncludeUnCommercialized";
            this.chkIncludeUnCommercialized.Size = new Size(465, 19);
            this.chkIncludeUnCommercialized.TabIndex = 0;
            this.chkIncludeUnCommercialized.Text = "Include shows that have already been processed in the results (for rule-testing only)";
            this.chkIncludeUnCommercialized.UseVisualStyleBackColor = true;
            this.chkIncludeUnCommercialized.CheckedChanged += new EventHandler(this.chkIncludeUnCommercialized_CheckedChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblTitle.Cursor = Cursors.Default;
            this.lblTitle.Font = new Font("Segoe UI", 9F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = SystemColors.Highlight;
            this.lblTitle.Location = new Point(9, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(324, 17);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "The Office - E-Mail Surveillance - Channel 7";
            this.lblTitle.Click += new EventHandler(this.lblTitle_Click);
            // 
            // panel3
            // 
            this.panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel3.BackColor = Color.White;
            this.panel3.Controls.Add(this.lblTitle);
            this.panel3.Controls.Add(this.lblDescription);
            this.panel3.Controls.Add(this.lblMetaStats);
            this.panel3.Location = new Point(0, 457);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(645, 87);
            this.panel3.TabIndex = 17;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.AutoEllipsis = true;
            this.lblDescription.ForeColor = SystemColors.ControlDarkDark;
            this.lblDescription.Location = new Point(339, 12);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(294, 66);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "Include all TV shows where the series title is \"Seinfeld\" and the channel is 33 and the description does not contain \"soup\"";
            // 
            // lblMetaStats
            // 
            this.lblMetaStats.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblMetaStats.AutoEllipsis = true;
            this.lblMetaStats.ForeColor = SystemColors.ControlDarkDark;
            this.lblMetaStats.Location = new Point(9, 27);
            this.lblMetaStats.Name = "lblMetaStats";
            this.lblMetaStats.Size = new Size(324, 51);
            this.lblMetaStats.TabIndex = 2;
            this.lblMetaStats.Text = "recorded Mon, Sept 22nd, 2007 at 12:24 pm\r\nduration 2 hours and 44 minutes\r\nThe Sarah Silverman Program_COMEDYP_17_10_2007_22_30_02.dvr-ms";
            // 
            // panel4
            // 
            this.panel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel4.BackColor = SystemColors.ButtonShadow;
            this.panel4.Location = new Point(0, 456);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(645, 89);
            this.panel4.TabIndex = 18;
            // 
            // ddlFilter
            // 
            this.ddlFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ddlFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ddlFilter.FormattingEnabled = true;
            this.ddlFilter.Items.AddRange(new object[] {
                "show all",
                "show only included",
                "show only ignored"});
            this.ddlFilter.Location = new Point(487, 54);
            this.ddlFilter.Name = "ddlFilter";
            this.ddlFilter.Size = new Size(146, 23);
            this.ddlFilter.TabIndex = 10;
            this.ddlFilter.SelectedIndexChanged += new EventHandler(this.ddlFilter_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.flowLayoutPanel1.Controls.Add(this.lblTotalIgnored);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(442, 556);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(195, 20);
            this.flowLayoutPanel1.TabIndex = 21;
            // 
            // RuleSetTestResultsForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(645, 579);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.ddlFilter);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.chkIncludeUnCommercialized);
            this.Controls.Add(this.lblTotalIncluded);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.trvResults);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("Segoe UI", 9F);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(661, 615);
            this.Name = "RuleSetTestResultsForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Lifextender - Rules Test Results";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    /// <summary>
    /// Orders nodes with a case-sensitive, culture-aware compare of their Text. Both arguments are
    /// assumed to be TreeNodes.
    /// </summary>
    public class NodeSorter : IComparer {
        public int Compare(object x, object y) {
            TreeNode tx = x as TreeNode;
            TreeNode ty = y as TreeNode;

            // With a culture-aware compare, titles such as "apple" and "Apple" sort next to each
            // other, instead of every capitalised title coming first as an ordinal compare would
            // order them.
            return string.Compare(tx.Text, ty.Text);
        }
    }



}
