/*
 * Lets the user pick compounds and databanks, collects the reactions among them from the tab
 * control's reaction manager, and shows them in a grid of check boxes for the user to choose from.
 * A search starts from the selected compounds and repeats the query, each time adding the species
 * those reactions produce, until a pass adds no new species. The resulting reactions sit in
 * myWorkingIReactions, keyed by reaction name. SetupListBoxs rebuilds both list boxes and the grid
 * from that state, and the option check boxes and radio buttons filter or rewrite it. The
 * TabControl property must be set before a search, a databank change or SetCompounds, because each
 * of them calls into it. Callers read the user's choice back through the GetGenerated methods,
 * which map checked grid rows to reactions through rxnsBeingShown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace BelneLia.APED.Controls64
{
	/// <summary>
	/// ElecWizReactionsView allows the user to view reactions.
	/// </summary>
	public class ElecWizReactionsViewCtl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListBox listBoxCompounds;
		private System.Windows.Forms.ListBox listBoxDatabanks;
		private System.Windows.Forms.Label labelCompounds;
		private System.Windows.Forms.Label labelDatabanks;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// Row 0 holds headings and reactions start at row 1; column 1 holds the check box whose
		/// value "1" marks a chosen reaction.
		/// </summary>
		private Stingray.Grid.GridControl gridControl1;
		private System.Windows.Forms.Button buttonElecWizard;
        private System.Windows.Forms.ToolTip toolTipAdd;
		private System.ComponentModel.IContainer components;

		private ElecWizReactionsTabCtl myTabControl;	// Tab control holding this controller.
		private ArrayList myWorkingCompoundList;		// Array list of available Compounds - shared amongst compound selections and tabs controller.
		private ArrayList myWorkingDatabankList;		// Array list of available Databanks - shared amongst compound selections and tabs controller.
		private ArrayList myWorkingReactionsList;		// Array list of available Reactions - shared amongst compound selections and tabs controller.
		/// <summary>
		/// Keyed by the text shown in listBoxCompounds; looked up for the tooltip and for compound
		/// ids.
		/// </summary>
		private SortedList myWorkingICompounds;
		/// <summary>
		/// Keyed by the text shown in listBoxDatabanks; the databank selection handler looks items
		/// up here.
		/// </summary>
		private SortedList myWorkingIDatabanks;
		/// <summary>
		/// Working reactions keyed by reaction name, so GetByIndex walks them in key order and the
		/// grid lists them in that order.
		/// </summary>
		private SortedList myWorkingIReactions;
		private IReactionManager myReactionManager;
        /// <summary>
        /// Snapshot of the selected compound texts, taken just before SetupListBoxs clears and
        /// refills the list so that the selection can be put back.
        /// </summary>
        private Hashtable mySelectedCompoundHT = new Hashtable();
        private Hashtable mySelectedDatabankHT = new Hashtable();
        /// <summary>
        /// Names of the reactions in grid row order: grid row i maps to entry i - 1, because row 0
        /// holds the headings.
        /// </summary>
        private ArrayList rxnsBeingShown = new ArrayList();
        private RadioButton hRadioButton;
        private RadioButton h3oRadioButton;
        private GroupBox ionGroupBox;
        private GroupBox optionsGroupBox;
        private CheckBox checkBox_iceformation;
        private CheckBox checkBox_waterdissociation;
        private CheckBox checkBox_saltformation;
                private Button button_unselectall;
        private Button button_selectall;
        // for Resizing //
        private SortedList m_Controls = new SortedList();
        /// <summary>
        /// Records a ChildControl for every control up to four levels below this one, keyed by
        /// control Name in m_Controls, which ResizeAllControls later reads. SortedList.Add throws
        /// on a repeated key, so no two controls in that tree may share a Name.
        /// </summary>
        private void SaveOrigBounds()
        {
            if ((this.Controls != null) && (this.Controls.Count > 0))
            {
                foreach (Control child in this.Controls)
                {
                    IChildControl ic = new ChildControl(this, child);   // pass parent and child so we can get point relative to parent form
                    m_Controls.Add(child.Name, ic);
                    if (child != null)
                    {
                        foreach (Control child1 in child.Controls)
                        {
                            IChildControl ic1 = new ChildControl(this, child1);   // pass parent and child so we can get point relative to parent form
                            m_Controls.Add(child1.Name, ic1);
                            if (child1 != null)
                            {
                                foreach (Control child2 in child1.Controls)
                                {
                                    IChildControl ic2 = new ChildControl(this, child2);   // pass parent and child so we can get point relative to parent form
                                    m_Controls.Add(child2.Name, ic2);
                                    if (child2 != null)
                                    {
                                        foreach (Control child3 in child2.Controls)
                                        {
                                            IChildControl ic3 = new ChildControl(this, child3);   // pass parent and child so we can get point relative to parent form
                                            m_Controls.Add(child3.Name, ic3);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
 		/// <summary>
		/// Initializes a new instance of the <see cref="ElecWizReactionsViewCtl"/> class.
		/// </summary>
		public ElecWizReactionsViewCtl()
        {
            // InitializeComponent has to run first, because SaveOrigBounds walks the control tree
            // it builds.
            InitializeComponent();
            SaveOrigBounds();
           
			// The search button stays disabled until SetupListBoxs has filled the compound list
			// with at least one entry besides "All".
			gridControl1.Initialize();
			buttonElecWizard.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on an explicit dispose are the components container and the tooltip it owns
			// released; the base class is called in either case.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElecWizReactionsViewCtl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.optionsGroupBox = new System.Windows.Forms.GroupBox();
			this.checkBox_iceformation = new System.Windows.Forms.CheckBox();
			this.checkBox_waterdissociation = new System.Windows.Forms.CheckBox();
			this.checkBox_saltformation = new System.Windows.Forms.CheckBox();
			this.labelDatabanks = new System.Windows.Forms.Label();
			this.ionGroupBox = new System.Windows.Forms.GroupBox();
			this.hRadioButton = new System.Windows.Forms.RadioButton();
			this.h3oRadioButton = new System.Windows.Forms.RadioButton();
			this.labelCompounds = new System.Windows.Forms.Label();
			this.listBoxDatabanks = new System.Windows.Forms.ListBox();
			this.buttonElecWizard = new System.Windows.Forms.Button();
			this.listBoxCompounds = new System.Windows.Forms.ListBox();
			this.button_unselectall = new System.Windows.Forms.Button();
			this.button_selectall = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.gridControl1 = new Stingray.Grid.GridControl();
			this.toolTipAdd = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.optionsGroupBox.SuspendLayout();
			this.ionGroupBox.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.optionsGroupBox);
			this.groupBox1.Controls.Add(this.labelDatabanks);
			this.groupBox1.Controls.Add(this.ionGroupBox);
			this.groupBox1.Controls.Add(this.labelCompounds);
			this.groupBox1.Controls.Add(this.listBoxDatabanks);
			this.groupBox1.Controls.Add(this.buttonElecWizard);
			this.groupBox1.Controls.Add(this.listBoxCompounds);
			this.groupBox1.Location = new System.Drawing.Point(5, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(491, 191);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Setup Options";
			// 
			// optionsGroupBox
			// 
			this.optionsGroupBox.Controls.Add(this.checkBox_iceformation);
			this.optionsGroupBox.Controls.Add(this.checkBox_waterdissociation);
			this.optionsGroupBox.Controls.Add(this.checkBox_saltformation);
			this.optionsGroupBox.Location = new System.Drawing.Point(329, 103);
			this.optionsGroupBox.Name = "optionsGroupBox";
			this.optionsGroupBox.Size = new System.Drawing.Size(153, 77);
			this.optionsGroupBox.TabIndex = 12;
			this.optionsGroupBox.TabStop = false;
			this.optionsGroupBox.Text = "Include reactions of";
			// 
			// checkBox_iceformation
			// 
			this.checkBox_iceformation.Location = new System.Drawing.Point(7, 51);
			this.checkBox_iceformation.Name = "checkBox_iceformation";
			this.checkBox_iceformation.Size = new System.Drawing.Size(115, 17);
			this.checkBox_iceformation.TabIndex = 2;
			this.checkBox_iceformation.Text = "Ice formation";
			this.checkBox_iceformation.UseVisualStyleBackColor = true;
			this.checkBox_iceformation.CheckedChanged += new System.EventHandler(this.checkBox_iceformation_CheckedChanged);
			// 
			// checkBox_waterdissociation
			// 
			this.checkBox_waterdissociation.Location = new System.Drawing.Point(7, 33);
			this.checkBox_waterdissociation.Name = "checkBox_waterdissociation";
			this.checkBox_waterdissociation.Size = new System.Drawing.Size(140, 17);
			this.checkBox_waterdissociation.TabIndex = 1;
			this.checkBox_waterdissociation.Text = "Water dissociation";
			this.checkBox_waterdissociation.UseVisualStyleBackColor = true;
			this.checkBox_waterdissociation.CheckedChanged += new System.EventHandler(this.checkBox_waterdissociation_CheckedChanged);
			// 
			// checkBox_saltformation
			// 
			this.checkBox_saltformation.Checked = true;
			this.checkBox_saltformation.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_saltformation.Location = new System.Drawing.Point(7, 15);
			this.checkBox_saltformation.Name = "checkBox_saltformation";
			this.checkBox_saltformation.Size = new System.Drawing.Size(115, 17);
			this.checkBox_saltformation.TabIndex = 0;
			this.checkBox_saltformation.Text = "Salt formation";
			this.checkBox_saltformation.UseVisualStyleBackColor = true;
			this.checkBox_saltformation.CheckedChanged += new System.EventHandler(this.checkBox_saltformation_CheckedChanged);
			// 
			// labelDatabanks
			// 
			this.labelDatabanks.Location = new System.Drawing.Point(181, 19);
			this.labelDatabanks.Name = "labelDatabanks";
			this.labelDatabanks.Size = new System.Drawing.Size(100, 16);
			this.labelDatabanks.TabIndex = 6;
			this.labelDatabanks.Text = "Databanks";
			// 
			// ionGroupBox
			// 
			this.ionGroupBox.Controls.Add(this.hRadioButton);
			this.ionGroupBox.Controls.Add(this.h3oRadioButton);
			this.ionGroupBox.Location = new System.Drawing.Point(329, 63);
			this.ionGroupBox.Name = "ionGroupBox";
			this.ionGroupBox.Size = new System.Drawing.Size(153, 40);
			this.ionGroupBox.TabIndex = 11;
			this.ionGroupBox.TabStop = false;
			this.ionGroupBox.Text = "Hydrogen ion type";
			// 
			// hRadioButton
			// 
			this.hRadioButton.AutoSize = true;
			this.hRadioButton.Location = new System.Drawing.Point(72, 17);
			this.hRadioButton.Name = "hRadioButton";
			this.hRadioButton.Size = new System.Drawing.Size(39, 17);
			this.hRadioButton.TabIndex = 10;
			this.hRadioButton.TabStop = true;
			this.hRadioButton.Text = "H+";
			this.hRadioButton.UseVisualStyleBackColor = true;
			this.hRadioButton.CheckedChanged += new System.EventHandler(this.hRadioButton_CheckedChanged);
			// 
			// h3oRadioButton
			// 
			this.h3oRadioButton.AutoSize = true;
			this.h3oRadioButton.Checked = true;
			this.h3oRadioButton.Location = new System.Drawing.Point(6, 17);
			this.h3oRadioButton.Name = "h3oRadioButton";
			this.h3oRadioButton.Size = new System.Drawing.Size(53, 17);
			this.h3oRadioButton.TabIndex = 9;
			this.h3oRadioButton.TabStop = true;
			this.h3oRadioButton.Text = "H3O+";
			this.h3oRadioButton.UseVisualStyleBackColor = true;
			this.h3oRadioButton.CheckedChanged += new System.EventHandler(this.h3oRadioButton_CheckedChanged);
			// 
			// labelCompounds
			// 
			this.labelCompounds.Location = new System.Drawing.Point(6, 19);
			this.labelCompounds.Name = "labelCompounds";
			this.labelCompounds.Size = new System.Drawing.Size(100, 16);
			this.labelCompounds.TabIndex = 5;
			this.labelCompounds.Text = "Compounds";
			// 
			// listBoxDatabanks
			// 
			this.listBoxDatabanks.Location = new System.Drawing.Point(169, 36);
			this.listBoxDatabanks.Name = "listBoxDatabanks";
			this.listBoxDatabanks.Size = new System.Drawing.Size(150, 147);
			this.listBoxDatabanks.TabIndex = 1;
			this.listBoxDatabanks.SelectedIndexChanged += new System.EventHandler(this.listBoxDatabanks_SelectedIndexChanged);
			// 
			// buttonElecWizard
			// 
			this.buttonElecWizard.Location = new System.Drawing.Point(329, 36);
			this.buttonElecWizard.Name = "buttonElecWizard";
			this.buttonElecWizard.Size = new System.Drawing.Size(153, 23);
			this.buttonElecWizard.TabIndex = 3;
			this.buttonElecWizard.Text = "Get Reactions";
			this.buttonElecWizard.Click += new System.EventHandler(this.elecWizardButton_Click);
			// 
			// listBoxCompounds
			// 
			this.listBoxCompounds.Location = new System.Drawing.Point(8, 36);
			this.listBoxCompounds.Name = "listBoxCompounds";
			this.listBoxCompounds.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxCompounds.Size = new System.Drawing.Size(150, 147);
			this.listBoxCompounds.TabIndex = 0;
			this.listBoxCompounds.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listBoxCompounds_MouseClick);
			this.listBoxCompounds.SelectedIndexChanged += new System.EventHandler(this.listBoxCompounds_SelectedIndexChanged);
			// 
			// button_unselectall
			// 
			this.button_unselectall.Location = new System.Drawing.Point(379, 195);
			this.button_unselectall.Name = "button_unselectall";
			this.button_unselectall.Size = new System.Drawing.Size(98, 23);
			this.button_unselectall.TabIndex = 14;
			this.button_unselectall.Text = "Unselect All";
			this.button_unselectall.UseVisualStyleBackColor = true;
			this.button_unselectall.Click += new System.EventHandler(this.button_unselectall_Click);
			// 
			// button_selectall
			// 
			this.button_selectall.Location = new System.Drawing.Point(8, 195);
			this.button_selectall.Name = "button_selectall";
			this.button_selectall.Size = new System.Drawing.Size(98, 23);
			this.button_selectall.TabIndex = 13;
			this.button_selectall.Text = "Select All";
			this.button_selectall.UseVisualStyleBackColor = true;
			this.button_selectall.Click += new System.EventHandler(this.button_selectall_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.button_unselectall);
			this.groupBox2.Controls.Add(this.gridControl1);
			this.groupBox2.Controls.Add(this.button_selectall);
			this.groupBox2.Location = new System.Drawing.Point(5, 204);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(491, 228);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Select Reactions";
			// 
			// gridControl1
			// 
			this.gridControl1.ColCount = 10U;
			this.gridControl1.CurrentCellDirty = false;
			this.gridControl1.DefaultColWidth = 70;
			this.gridControl1.DefaultRowHeight = 15;
			this.gridControl1.EnableUndo = true;
			this.gridControl1.FrozenCols = 2U;
			this.gridControl1.FrozenRows = 0U;
			this.gridControl1.HeaderCols = 0U;
			this.gridControl1.HeaderRows = 0U;
			this.gridControl1.Location = new System.Drawing.Point(8, 19);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Param.NumberedColHeaders = false;
			this.gridControl1.Param.NumberedRowHeaders = false;
			this.gridControl1.Param.Selections.EnableSelectCell = true;
			this.gridControl1.Param.Selections.EnableSelectCol = true;
			this.gridControl1.Param.Selections.EnableSelectKeyboard = true;
			this.gridControl1.Param.Selections.EnableSelectMultiple = true;
			this.gridControl1.Param.Selections.EnableSelectRow = true;
			this.gridControl1.Param.Selections.EnableSelectShift = true;
			this.gridControl1.Param.Selections.EnableSelectTable = true;
			this.gridControl1.RowCount = 1U;
			this.gridControl1.Size = new System.Drawing.Size(474, 170);
			this.gridControl1.TabIndex = 0;
			this.gridControl1.Click += new System.EventHandler(this.gridControl1_Click);
			this.gridControl1.Resize += new System.EventHandler(this.gridControl1_Resize);
			this.gridControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.gridControl1_Paint);
			this.gridControl1.VerticalScroll += new System.Windows.Forms.ScrollEventHandler(this.gridControl1_VerticalScroll);
			this.gridControl1.HorizontalScroll += new System.Windows.Forms.ScrollEventHandler(this.gridControl1_HorizontalScroll);
			this.gridControl1.LButtonClickedRowCol += new Stingray.Grid.LButtonClickedRowColEventHandler(this.gridControl1_LButtonClickedRowCol);
			// 
			// ElecWizReactionsViewCtl
			// 
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "ElecWizReactionsViewCtl";
			this.Size = new System.Drawing.Size(505, 435);
			this.Resize += new System.EventHandler(this.OnResize);
			this.groupBox1.ResumeLayout(false);
			this.optionsGroupBox.ResumeLayout(false);
			this.ionGroupBox.ResumeLayout(false);
			this.ionGroupBox.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Entry 0 is the "All" item that SetupListBoxs inserts, so choosing it drops the list to
		/// single selection; choosing any other entry allows extended multiple selection.
		/// </summary>
		private void listBoxCompounds_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listBoxCompounds.SelectedIndex == 0)
			{
				listBoxCompounds.SelectionMode = System.Windows.Forms.SelectionMode.One;
			}
			else
			{
				//First time list box selections changes, will flip to multi-selecting
				listBoxCompounds.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			}
		}

		/// <summary>
		/// Redraws both the tab control and this view after the grid scrolls.
		/// </summary>
		private void gridControl1_VerticalScroll(object sender, System.Windows.Forms.ScrollEventArgs e) {
            TabControl.Refresh();
            Refresh();
		}

		private void gridControl1_HorizontalScroll(object sender, System.Windows.Forms.ScrollEventArgs e) {
            TabControl.Refresh();
            Refresh();
		}

		/// <summary>
		/// The grid is redrawn before its containers.
		/// </summary>
		private void gridControl1_Click(object sender, System.EventArgs e) {
			gridControl1.Refresh();
            TabControl.Refresh();
            Refresh();
		}

		private void gridControl1_Resize(object sender, System.EventArgs e) {
 
		}

        /// <summary>
        /// Multiplies each recorded control's X, Y, W and H by the new client size, so each is a
        /// proportion of the parent. For example, with X = 0.5 and a width of 600 the control is
        /// placed at x = 300; the casts truncate toward zero. Grid columns are then resized to the
        /// grid's new width.
        /// </summary>
        public void ResizeAllControls(int width, int height)
        {
            if ((m_Controls != null) && (m_Controls.Count > 0))
            {
                foreach (IChildControl ic in m_Controls.Values)
                {
                    Control child = ic.Child;
                    int x = (int)(ic.X * width);
                    int y = (int)(ic.Y * height);
                    int w = (int)(ic.W * width);
                    int h = (int)(ic.H * height);

                    child.SetBounds(x, y, w, h);
                }
            }
            SetColumnWidths();
            Refresh();
        }

        /// <summary>
        /// Every resize of the user control lays all recorded children out again from the current
        /// client area.
        /// </summary>
        private void OnResize(object sender, System.EventArgs e)
        {
            ResizeAllControls(ClientSize.Width, ClientSize.Height);
            Refresh();
        }

		/// <summary>
		/// Find for compounds electrolyic reactions
		/// </summary>
		private void elecWizardButton_Click(object sender, System.EventArgs e) 
		{
			FindElectrolyicRxns();
		}
		
		/// <summary>
		/// Generate a list of reactions based on the selected compound(s).
		/// </summary>
		public void FindElectrolyicRxns() 
		{
            // Nothing runs unless at least one compound is selected; index -1 means there is no
            // selection.
            if (listBoxCompounds.SelectedIndex != -1)
            {
                Array comps = null;
                // Each search starts from an empty reaction set, so results from an earlier search
                // or databank never carry over.
                if (myWorkingIReactions == null)
                {
                    myWorkingIReactions = new SortedList();
                }
                else 
                {
                    myWorkingIReactions.Clear();
                }

                // "All" selected by itself means every compound in the list. The array is one
                // shorter than Items because the "All" entry is skipped, compared
                // case-insensitively.
                if (listBoxCompounds.SelectedItems.Count == 1 && listBoxCompounds.SelectedIndex == 0)
                {
                    //if all is selected, select all compounds
                    comps = Array.CreateInstance(typeof(string), listBoxCompounds.Items.Count - 1);
                    int index = 0;
                    foreach (object item in listBoxCompounds.Items)
                    {
                        if (item.ToString().ToLowerInvariant().CompareTo("all") != 0)
                        {
                            comps.SetValue(item, index); 
                            index++;
                        }
                    }
                }
                else 
                {
                    // Otherwise the selected texts are copied as they are, "All" included if it is
                    // part of a multiple selection.
                    comps = Array.CreateInstance(typeof(string), listBoxCompounds.SelectedItems.Count);
                    listBoxCompounds.SelectedItems.CopyTo(comps, 0);
                }

               
                // compList grows during the search, while originalCompoundList keeps only the
                // user's choice, which isValidReaction needs for dissociation reactions.
                ArrayList compList = new ArrayList();
                ArrayList originalCompoundList = new ArrayList();
                foreach (string item in comps) 
				{
                    compList.Add(item);
                    originalCompoundList.Add(item);
                }

                // Water is always part of the search even when it was not selected; it is not
                // added to originalCompoundList.
                if (!compList.Contains("H2O"))
                {
                    compList.Add("H2O");
                }
                Array dbs = null;
                ArrayList databankNames = null;
                databankNames = new ArrayList();
                // The reaction manager gets only the text after the '.' of each selected databank
                // entry. An entry such as "A.B" gives "B"; entries with no dot or with more than
                // one dot are dropped.
                dbs = Array.CreateInstance(typeof(string), listBoxDatabanks.SelectedItems.Count);
                listBoxDatabanks.SelectedItems.CopyTo(dbs, 0);

				foreach (string item in dbs) 
				{
					char []sep = new char[1];
					sep[0] = '.';
					string []str = item.Split(sep);

					if ((str != null) && (str.Length == 2)) {
						databankNames.Add(str[1]);
					}
				}

                // Fixed-point loop: each pass queries with the current species list and may add
                // new species, and the loop ends on the first pass that leaves compList the same
                // size. For example, selecting "A" gives {A, H2O}; if a reaction produces B and C,
                // the count goes from 2 to 4 and another pass runs; a pass that adds nothing ends
                // the loop. compList only grows, and its growth is limited to the species the
                // returned reactions contain.
                int prevCompCount = -1;
                IReaction waterDiss = null;
                while (compList.Count != prevCompCount)
                {
                    prevCompCount = compList.Count;
                    // The manager is fetched from the tab control on each pass, so TabControl must
                    // already be set.
                    myReactionManager = TabControl.ReactionManager;
                    ICollection reactions = null;
                    // Species are matched by their "ALIAS" names, and only within the chosen
                    // databanks.
                    myReactionManager.GetCompoundsReactions(compList, "ALIAS", databankNames, ref reactions);
  
                    // convert to array list for help when debugging
                    ArrayList rxns = new ArrayList();
                    foreach (IReaction rn in reactions)
                    {
                        rxns.Add(rn);
                    }

                    if (rxns != null)
                    {
                        foreach (IReaction rn in rxns)
                        {
                            // When water dissociation is off, reactions of type "water" are held
                            // back, not validated or added; if several come back, the last one
                            // seen is the one kept.
                            if (!checkBox_waterdissociation.Checked && rn.Type.ToLowerInvariant().CompareTo("water") == 0)
                            {
                                waterDiss = rn;
                            }
                            else if (isValidReaction(rn, compList, originalCompoundList))
                            {
                                // A reaction returned again on a later pass keeps its first entry.
                                if (!myWorkingIReactions.ContainsKey(rn.Name))
                                {
                                    myWorkingIReactions.Add(rn.Name, rn);
                                }

                                // Add compounds from reactions to the list
                                ReactionObject rnObj = (ReactionObject)rn;
                                // Dissociation reactions feed only their products (positive
                                // coefficients) into the next pass; all other reactions feed every
                                // species they contain, reactants included. The cast requires the
                                // manager to return ReactionObject instances.
                                for (int i = 0; i < rnObj.Synonyms.Count; i++)
                                {
                                    if (rnObj.Type == "DISS")
                                    {
                                        if ((double)rnObj.Coefficients[i] > 0.0 && !compList.Contains(rnObj.Synonyms[i]))
                                        {
                                            compList.Add(rnObj.Synonyms[i]);
                                        }
                                    }
                                    else
                                    {
                                        if (!compList.Contains(rnObj.Synonyms[i]))
                                        {
                                            compList.Add(rnObj.Synonyms[i]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A held-back water reaction is added after all only when both hydroxide and a
                // hydrogen ion (H+ or H3O+) ended up among the species.
                if (!checkBox_waterdissociation.Checked && compList.Contains("OH-"))
                {
                    if (waterDiss != null && (compList.Contains("H+") || compList.Contains("H3O+")))
                    {
                        myWorkingIReactions.Add(waterDiss.Name, waterDiss);
                    }
                }
                //if h is selected, update the reactions to include H+
                if (!h3oRadioButton.Checked) 
                {
                    // When the H+ radio button is chosen, H3O+ products are rewritten as H+; when
                    // it is not, reactions stay as the manager returned them.
                    UpdateRxnsUsingH();
                }
			    // Rebuilds the list boxes and the grid from the new reaction set, and then passes
			    // the same reactions on to the tab control's edit control.
			    SetupListBoxs();
                // add reactions to edit control
                TabControl.SetWorkingReactionsForEditCtl(myWorkingIReactions.Values);

            }   //if selections are not null
		}

        /// <summary>
        /// Decides whether a reaction found during the search is kept; negative coefficients mark
        /// reactants and positive ones products, and a zero coefficient counts as neither.
        /// </summary>
        private bool isValidReaction(IReaction rn, ArrayList compoundList, ArrayList originalCompList)
        {
            ReactionObject rnObj = (ReactionObject)rn;
            bool valid = true;
            //for dissociation reactions, make sure the original list has the compound
            if (rn.Type == "DISS")
            {
                // A "DISS" reaction is kept only if every reactant was among the user's original
                // selection. Water added by the search does not count, so a dissociation that
                // consumes H2O is rejected unless H2O was selected.
                for (int i = 0; i < rnObj.Synonyms.Count; i++)
                {
                    if ((double)rnObj.Coefficients[i] < 0.0 && !originalCompList.Contains(rnObj.Synonyms[i]))
                    {
                        valid = false;
                        break;
                    }
                }
            }
            else
            {
                bool reactantExist = true;
                bool productExist = true;
                // Every other type is rejected only when at least one reactant and at least one
                // product are both missing from the current species list. A reaction whose
                // reactants are all present is kept even if it brings new products.
                for (int i = 0; i < rnObj.Synonyms.Count; i++)
                {
                    if ((double)rnObj.Coefficients[i] < 0.0 && !compoundList.Contains(rnObj.Synonyms[i]))
                    {
                        reactantExist = false;
                    }
                    if ((double)rnObj.Coefficients[i] > 0.0 && !compoundList.Contains(rnObj.Synonyms[i]))
                    {
                        productExist = false;
                    }
                }

                // if both of these don't exist, then we don't want to include the reaction in the list
                if (reactantExist == false && productExist == false)
                {
                    valid = false;
                }
            }

            return valid;
        }

		/// <summary>
		/// On a single left click, shows the clicked compound's full name as the list box tooltip.
		/// </summary>
		private void listBoxCompounds_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			if (e.Button == MouseButtons.Left && e.Clicks == 1) 
			{
				// Get the index of the item clicked.
				int i = listBoxCompounds.IndexFromPoint(e.X, e.Y);
				if (i != -1) 
				{
					object o = listBoxCompounds.Items[i];
					if (o != null)
					{
						string compoundName = o.ToString();
						// Returns null for any text that is not a key, such as "All", in which
						// case the tooltip stays as it was.
						ICompound comp = (ICompound)myWorkingICompounds[compoundName];
						if (comp != null) 
						{
							string fullName = comp.Compound1Name;
							toolTipAdd.SetToolTip(this.listBoxCompounds, fullName);
						}
					}
				}
			}
		}

		private void gridControl1_LButtonClickedRowCol(object sender, Stingray.Grid.LButtonClickedRowColEventArgs e) 
		{
		}

		private void gridControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e) 
		{

		}

		/// <summary>
		/// Generate a list of reactions to be placed into the compare edit control.
		/// </summary>
		private void buttonSearchReactions_Click(object sender, System.EventArgs e) 
		{
            // get collection of compound ids
            ArrayList compoundIdList = new ArrayList();
            // A single-pass search: compounds are sent as ids, looked up by "CompoundIndex", and
            // all returned reactions are kept unfiltered. H2O is not added and nothing is
            // repeated.
            if (listBoxCompounds.SelectedIndex != -1)
            {
                Array comps = null;
                if (myWorkingIReactions == null)
                {
                    myWorkingIReactions = new SortedList();
                }

 				// Same "All" expansion as in FindElectrolyicRxns.
 				if (listBoxCompounds.SelectedItems.Count == 1 && listBoxCompounds.SelectedIndex == 0)
                {
					//if all is selected, select all compounds
					comps = Array.CreateInstance(typeof(string), listBoxCompounds.Items.Count - 1);
					int index = 0;
					foreach (object item in listBoxCompounds.Items) 
					{
						if (item.ToString().ToLowerInvariant().CompareTo("all") != 0) 
						{
							comps.SetValue(item, index);
							index++;
						}
					}
				} 
				else 
				{
					comps = Array.CreateInstance(typeof(string), listBoxCompounds.SelectedItems.Count);
					listBoxCompounds.SelectedItems.CopyTo(comps, 0);
				}

				ArrayList databankNames = new ArrayList();
				Array dbs = null;
				dbs = Array.CreateInstance(typeof(string), listBoxDatabanks.SelectedItems.Count);
				listBoxDatabanks.SelectedItems.CopyTo(dbs, 0);
			
				// Same databank name extraction as in FindElectrolyicRxns: only the part after a
				// single '.' is used.
				foreach (string item in dbs) 
				{
					char []sep = new char[1];
					sep[0] = '.';
					string []str = item.Split(sep);

					if ((str != null) && (str.Length == 2)) {
						databankNames.Add(str[1]);
					}
				}

                // clear out the old cached list
				myWorkingIReactions.Clear();
                // Selected texts that are not keys in myWorkingICompounds, such as "All", add no
                // id.
                for (int i = 0; i < comps.Length; i++)
                {
                    object item = comps.GetValue(i);
                    ICompound comp = (ICompound)myWorkingICompounds[item.ToString()];
                    if (comp != null) 
                    {
                        compoundIdList.Add(comp.Id.ToString());
                    }
                }
				if (compoundIdList != null) 
				{
                    myReactionManager = TabControl.ReactionManager;
                    ICollection reactions = null;
                    myReactionManager.GetCompoundsReactions(compoundIdList, "CompoundIndex", databankNames, ref reactions);
  
                    // convert to array list for help when debugging
                    ArrayList rxns = new ArrayList();
                    foreach (IReaction rn in reactions)
                    {
                        rxns.Add(rn);
                    }

                    if (rxns != null)
                    {
                        foreach (IReaction rn in rxns)
                        {
                            if (!myWorkingIReactions.ContainsKey(rn.Name))
                            {
                                myWorkingIReactions.Add(rn.Name, rn);
                            }
                        }
                    }
					SetupListBoxs();
                    // add reactions to edit control
                    TabControl.SetWorkingReactionsForEditCtl(myWorkingIReactions.Values);
				}
			}
		}

		private void selectedCompListBox_SelectedIndexChanged(object sender, System.EventArgs e) 
		{

		}

		/// <summary>
		/// Looks up the databank by the selected text and asks the tab control to switch to its
		/// database. This also runs when SetupListBoxs sets SelectedItem programmatically.
		/// </summary>
		private void listBoxDatabanks_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			// The user selected a new databank - so get the new reactions
			string id = (string)listBoxDatabanks.SelectedItem;
			IDatabank db = (IDatabank) myWorkingIDatabanks[id];
			// Tell the tab control to tells the other sub controls to switch databanks.
			TabControl.SetDatabase(db.Database);
		}

		private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) 
		{

		}

		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) 
		{

		}

		private void hScrollBar2_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) 
		{
		
		}

		/// <summary>
		/// Set the working compounds list.
		/// </summary>
		/// <param name="workingCompoundList">ArrayList of available compunds to be shown.</param>
		/// <param name="workingICompounds">SortedList of available compounds to be shown.</param>
        /// <param name="workingDatabankList">ArrayList of available databanks to be shown.</param>
        /// <param name="workingIDatabanks">SortedList of available databanks to be shown.</param>
        /// <param name="workingReactionsList">ArrayList of available reactions to be shown.</param>
        /// <param name="workingIReactions">SortedList of available reactions to be shown.</param>
        /// <param name="reactionsList">CurrentReactions in APEnide</param>
		public void SetCompounds(ArrayList workingCompoundList, SortedList workingICompounds, ArrayList workingDatabankList, SortedList workingIDatabanks, ArrayList workingReactionsList, SortedList workingIReactions, ICollection reactionsList) 
		{
            // Takes the shared lists by reference. Each ArrayList and SortedList pair is replaced
            // only when its ArrayList is non-null, and the SortedList is taken even if it is
            // itself null.
            myReactionManager = TabControl.ReactionManager;
			// Setup the compounds - reactions and databases are blank at first
			if (workingCompoundList != null) 
			{
				myWorkingCompoundList = workingCompoundList;
				myWorkingICompounds = workingICompounds;
			}

			if (workingDatabankList != null) 
			{
				myWorkingDatabankList = workingDatabankList;
				myWorkingIDatabanks = workingIDatabanks;
			}

			if (workingReactionsList != null) 
			{
				myWorkingReactionsList = workingReactionsList;
				myWorkingIReactions = workingIReactions;
				// Sorts the caller's reaction list in place, because the same ArrayList object is
				// stored here.
				myWorkingReactionsList.Sort();
			}
		}

		public void ActivateAddCompounds() 
		{
 			ClearUpCompareGrid();
		}

		/// <summary>
		/// Must be set before a search, a databank change or SetCompounds, each of which calls into
		/// the tab control.
		/// </summary>
		public ElecWizReactionsTabCtl TabControl
		{
			set 
			{
				myTabControl = value;
			}

			get 
			{
				return myTabControl;
			}
		}

		/// <summary>
		/// Update the list boxes for any changes.
		/// </summary>
		public void SetupListBoxs() 
		{
            // Selections are copied out first, because clearing Items below also clears what is
            // selected.
            mySelectedCompoundHT.Clear();
            mySelectedDatabankHT.Clear();
            IEnumerator iter = listBoxCompounds.SelectedItems.GetEnumerator();
            while (iter.MoveNext())
            {
                if (!mySelectedCompoundHT.Contains(iter.Current.ToString()))
                {
                    mySelectedCompoundHT.Add(iter.Current.ToString(), iter.Current.ToString());
                }
            }

            IEnumerator iter1 = listBoxDatabanks.SelectedItems.GetEnumerator();
            while (iter1.MoveNext())
            {
                if (!mySelectedDatabankHT.Contains(iter1.Current.ToString()))
                {
                    mySelectedDatabankHT.Add(iter1.Current.ToString(), iter1.Current.ToString());
                }
            }
            // "All" is always entry 0, ahead of the compounds, which the selection handler and
            // both search methods depend on.
            if ((myWorkingCompoundList != null) && (myWorkingCompoundList.Count > 0)) 
			{
				listBoxCompounds.Items.Clear();
				listBoxCompounds.Items.Add("All");
				for (int i = 0; i < myWorkingCompoundList.Count; i++) 
				{
					listBoxCompounds.Items.Add(myWorkingCompoundList[i]);
				}

                //if nothing is selected, select All.
                if (mySelectedCompoundHT.Count == 0 || mySelectedCompoundHT.Contains("All"))
                {
                    // With no earlier selection, or with "All" among it, only "All" is selected,
                    // which also switches the list to single selection through its change handler.
                    listBoxCompounds.SelectedItem = "All";
                }
                else
                {
                    // Otherwise each earlier selection that still exists in the new list is set
                    // again.
                    for (int i = 0; i < myWorkingCompoundList.Count; i++)
                    {
                        if (mySelectedCompoundHT.Contains(myWorkingCompoundList[i]))
                        {
                            listBoxCompounds.SelectedItem = myWorkingCompoundList[i];
                        }
                    }
                }
				labelCompounds.Text = "Compounds: " + myWorkingCompoundList.Count.ToString();
			}

			// The databank list is rebuilt the same way, except that the first databank is chosen
			// when nothing was selected. Setting SelectedItem here raises the databank change
			// handler.
			if ((myWorkingDatabankList != null) && myWorkingDatabankList.Count > 0) 
			{
                listBoxDatabanks.Items.Clear();
				for (int i = 0; i < myWorkingDatabankList.Count; i++) 
				{
                    listBoxDatabanks.Items.Add(myWorkingDatabankList[i]);
				}
                if (mySelectedDatabankHT.Count == 0)
                {
                    listBoxDatabanks.SelectedItem = myWorkingDatabankList[0];
                }
                else
                {
                    for (int i = 0; i < myWorkingDatabankList.Count; i++)
                    {
                        if (mySelectedDatabankHT.Contains(myWorkingDatabankList[i]))
                        {
                            listBoxDatabanks.SelectedItem = myWorkingDatabankList[i];
                        }
                    }
                }
				labelDatabanks.Text = "Databanks: " + myWorkingDatabankList.Count.ToString();
			}

            // More than one item means at least one compound besides "All", which the search
            // needs.
            if (listBoxCompounds.Items != null && listBoxCompounds.Items.Count > 1)
            {
                buttonElecWizard.Enabled = true;
            }
			
			// The grid is cleared first and then refilled from the current myWorkingIReactions.
			ClearUpCompareGrid();
			ShowAllReactions();
		}

		/// <summary>
		/// Gives columns 0 and 1 a fixed 14 pixels each and shares the rest in tenths: 4 tenths for
		/// reaction and constants, 1 tenth each for type and basis. For a width of 474, w = (474 -
		/// 28) / 10 = 44 after integer division, giving 176, 44, 44 and 176, with 6 pixels left
		/// over.
		/// </summary>
		private void SetColumnWidths() 
		{
            int w = (gridControl1.Width - 28) / 10;
            gridControl1.SetColWidth(0, 0, 14);
            gridControl1.SetColWidth(1, 1, 14);
            gridControl1.SetColWidth(2, 2, 4 * w);
            gridControl1.SetColWidth(3, 3, w);
            gridControl1.SetColWidth(4, 4, w);
            gridControl1.SetColWidth(5, 5, 4 * w);
		}

		/// <summary>
		/// Blanks the first two rows, rewrites the headings in row 0, and sets the grid to 5
		/// columns and 1 row, or to 0 rows when there are no reactions.
		/// </summary>
		private void ClearUpCompareGrid() 
		{
            if (gridControl1.RowCount > 0)
            {
                Stingray.Grid.Range range = Stingray.Grid.Range.Rows(0, 1);
                gridControl1.ClearCells(range);
            }
            //set the headers
            gridControl1[0, 1].Style.Value = "";
            gridControl1[0, 2].Style.Value = "Reaction";
            gridControl1[0, 3].Style.Value = "Type";
            gridControl1[0, 4].Style.Value = "Basis";
            gridControl1[0, 5].Style.Value = "Reaction Constants";
            gridControl1.Param.NumberedColHeaders = false;
            gridControl1.Param.NumberedRowHeaders = false;
			SetColumnWidths();
            gridControl1.RowCount = 1;
            gridControl1.ColCount = 5;
            groupBox2.Text = "Reaction Information ";
            if (myWorkingIReactions == null || myWorkingIReactions.Count == 0)
            {
                gridControl1.RowCount = 0;
            }
		}

        /// <summary>
        /// Fills the grid with the working reactions that pass the ice and salt filters. It counts
        /// the hidden rows first so that RowCount can be set before any cell is written, and the
        /// filter in the counting loops must stay the same as the one in the fill loop, or rows and
        /// rxnsBeingShown would not match.
        /// </summary>
        private void ShowAllReactions()
        {
            rxnsBeingShown.Clear();
            int numKeys;
            if (myWorkingIReactions != null && myWorkingIReactions.Count > 0)
            {
                                gridControl1.Param.NumberedColHeaders = false;
                                gridControl1.Param.NumberedRowHeaders = false;
                                SetColumnWidths();
                int hiddenCount = 0;
                numKeys = myWorkingIReactions.Count;
                // With salt formation off, "salt" reactions are hidden, and so are "diss"
                // reactions that have any reactant not among the compound list box items. A "diss"
                // reaction is counted once even if several reactants are missing.
                if (!checkBox_saltformation.Checked)
                {
                    for (int i = 0; i < myWorkingIReactions.Count; i++)
                    {
                        ReactionObject rn = (ReactionObject)myWorkingIReactions.GetByIndex(i);
                        if (rn.Type.ToLowerInvariant().CompareTo("salt") == 0)
                        {
                            hiddenCount++;
                        }
                        else if (rn.Type.ToLowerInvariant().CompareTo("diss") == 0)
                        {
                            for (int j = 0; j < rn.Coefficients.Count; j++)
                            {
                                if ((double)rn.Coefficients[j] < 0.0 && !listBoxCompounds.Items.Contains(rn.Synonyms[j]))
                                {
                                    hiddenCount++;
                                    break;
                                }
                            }
                        }

                    }
                    numKeys = myWorkingIReactions.Count - hiddenCount;
                }
                // With ice formation off, each "ice" reaction is hidden as well; types are
                // compared case-insensitively. For example, 10 reactions with 2 salts and 1 ice
                // give 7 rows.
                int iceCount = 0;
                if (!checkBox_iceformation.Checked)
                {
                    for (int i = 0; i < myWorkingIReactions.Count; i++)
                    {
                        ReactionObject rn = (ReactionObject)myWorkingIReactions.GetByIndex(i);
                        if (rn.Type.ToLowerInvariant().CompareTo("ice") == 0)
                        {
                            iceCount++;
                        }
                    }
                    numKeys = numKeys - iceCount;
                }

                // The heading shows the number of visible reactions; with none, the grid is left
                // with zero rows.
                gridControl1.RowCount = (uint)numKeys;
                gridControl1.ColCount = 5;
                groupBox2.Text = "Select Reactions (" + numKeys.ToString() + ")";
                if (numKeys < 1)
                {
                    return;
                }

                // rowIndex counts only the rows written, and it is offset by one because row 0
                // holds the headings.
                int rowIndex = 0;
                for (int i = 0; i < myWorkingIReactions.Count; i++) {
					ReactionObject rn = (ReactionObject)myWorkingIReactions.GetByIndex(i);
                    // The same three filters as the counting loops, applied in the same way.
                    if (!checkBox_iceformation.Checked && rn.Type.ToLowerInvariant().CompareTo("ice") == 0)
                    {
                        continue;
                    }
                    if (!checkBox_saltformation.Checked)
                    {
                        if (rn.Type.ToLowerInvariant().CompareTo("salt") == 0)
                        {
                            continue;
                        }
                        else if (rn.Type.ToLowerInvariant().CompareTo("diss") == 0)
                        {
                            bool skip = false;
                            for (int j = 0; j < rn.Coefficients.Count; j++)
                            {
                                if ((double)rn.Coefficients[j] < 0.0 && !listBoxCompounds.Items.Contains(rn.Synonyms[j]))
                                {
                                    skip = true;
                                    break;
                                }
                            }
                            if (skip)
                            {
                                continue;
                            }
                        }

                    }

                    // Select or no
                    Stingray.Grid.Style cellStyle = new Stingray.Grid.Style();
                    cellStyle.Control = Stingray.Grid.ControlType.CheckBox;
                    cellStyle.HorzAlign = Stingray.Grid.HorizontalAlignment.Center;
                    cellStyle.Interior = Stingray.Grid.OGBrush.OGSolidBrush(SystemColors.Control);
                    // apply the Type cellStyle on all rows, first column.
                    gridControl1.SetStyleRange(Stingray.Grid.Range.Cols(1, 1), cellStyle);
                    // Every shown reaction starts checked. The check box style and the row heights
                    // cover the whole column and all rows, and both are applied again on each
                    // pass.
                    gridControl1[(uint)(rowIndex + 1), 1].Style.Value = "1";
                    gridControl1.SetRowHeight(1, (uint)numKeys, 18);

					ArrayList eqconsts = rn.EqConsts;
                    gridControl1[(uint)(rowIndex + 1), 2].Style.Value = TabControl.GetReactionEquation(rn);

                    gridControl1[(uint)(rowIndex + 1), 3].Style.Value = rn.Type;
                    gridControl1[(uint)(rowIndex + 1), 4].Style.Value = rn.Basis;
                    // Recorded in the same order as the rows, so that the GetGenerated methods can
                    // map row i back to a reaction.
                    rxnsBeingShown.Add(rn.Name);
                    string eqconstStr = "";
                    // Dissociation reactions get no constants text. Kinetic reactions get a rate
                    // expression, and all others get ln(Keq) as a sum of up to four terms:
                    // constant, 1/T, ln T and T.
                    if (rn.Type.ToLowerInvariant().CompareTo("kinetic") != 0)
                    {
                        if (rn.Type.ToLowerInvariant().CompareTo("diss") != 0)
                        {
                            // Zero or missing terms are skipped, and each later term carries its
                            // own sign with its absolute value. For example, constants [2.5,
                            // -1000, 0, 0.01] give "2.5  -  1000/T   +  0.01T  ".
                            if (eqconsts != null && eqconsts.Count > 0)
                            {
                                if (eqconsts[0] != null && (double)eqconsts[0] != 0.0)
                                {
                                    eqconstStr += ((double)eqconsts[0]).ToString();
                                }
                                if (eqconsts.Count > 1 && eqconsts[1] != null && (double)eqconsts[1] != 0.0)
                                {
                                    if ((double)eqconsts[1] < 0.0)
                                    {
                                        eqconstStr += "  -  ";
                                    }
                                    else
                                    {
                                        eqconstStr += "  +  ";
                                    }
                                    eqconstStr += Math.Abs((double)eqconsts[1]).ToString() + "/T ";
                                }
                                if (eqconsts.Count > 2 && eqconsts[2] != null && (double)eqconsts[2] != 0.0)
                                {
                                    if ((double)eqconsts[2] < 0.0)
                                    {
                                        eqconstStr += "  -  ";
                                    }
                                    else
                                    {
                                        eqconstStr += "  +  ";
                                    }
                                    eqconstStr += Math.Abs((double)eqconsts[2]).ToString() + "lnT ";
                                }
                                if (eqconsts.Count > 3 && eqconsts[3] != null && (double)eqconsts[3] != 0.0)
                                {
                                    if ((double)eqconsts[3] < 0.0)
                                    {
                                        eqconstStr += "  -  ";
                                    }
                                    else
                                    {
                                        eqconstStr += "  +  ";
                                    }
                                    eqconstStr += Math.Abs((double)eqconsts[3]).ToString() + "T  ";
                                }
                            }
                            // If every term is zero, the constants cell stays empty.
                            if (!String.IsNullOrEmpty(eqconstStr))
                            {
								gridControl1[(uint)(rowIndex + 1), 5].Style.Value = "ln(Keq) = " + eqconstStr;
                            }
                        }

                    }
                    else
                    {
                        // Kinetic reactions need at least four constants: k, n, E and To, in that
                        // order.
                        gridControl1[(uint)(rowIndex + 1), 5].Style.Value = "r = k(T/To)^n * e^{(-E/R)(1/T - 1/To)} where k = " +
                        ((double)eqconsts[0]).ToString() + " n = " + ((double)eqconsts[1]).ToString()
                        + " E = " + ((double)eqconsts[2]).ToString() + " To = " + ((double)eqconsts[3]).ToString();
                    }

                    rowIndex++;
                }   //for
            }   //if reaction list is not null
        } //ShowAllReactions

        /// <summary>
        /// Rewrites reactions that produce "H+" into the hydronium form, and builds a new
        /// SortedList that replaces myWorkingIReactions. Ice reactions and reactions without an H+
        /// product are carried over unchanged.
        /// </summary>
        private void UpdateRxnsUsingH3O()
        {
            if (myWorkingIReactions == null || myWorkingIReactions.Count == 0)
            {
                return;
            }
            SortedList rxns = new SortedList();
            for (int i = 0; i < myWorkingIReactions.Count; i++)
            {
                ReactionObject rn = (ReactionObject)myWorkingIReactions.GetByIndex(i);
                if (rn.Type.ToLowerInvariant().CompareTo("ice") == 0)
                {
                    rxns.Add(rn.Name, rn);
                    continue;
                }
                ArrayList syns = rn.Synonyms;
                ArrayList coefs = rn.Coefficients;
                ArrayList rnSyns = new ArrayList();
                ArrayList rnCoefs = new ArrayList();
                ArrayList prodSyns = new ArrayList();
                ArrayList prodCoefs = new ArrayList();
                ArrayList reactSyns = new ArrayList();
                ArrayList sortedSyns = new ArrayList();

                // Coefficients of zero or less count as reactants here. Only products are checked
                // for "H+", and the check is case-sensitive.
                for (int j = 0; j < syns.Count; j++)
                {
                    if ((double)coefs[j] <= 0)
                    {
                        reactSyns.Add(syns[j]);
                    }
                    else
                    {
                        sortedSyns.Add(syns[j]);
                    }
                }
                if (sortedSyns.Contains("H+"))
                {
                    for (int j = 0; j < syns.Count; j++)
                    {
                        // Reactants keep their order, and water's coefficient moves one further
                        // below zero (-1 becomes -2).
                        if ((double)coefs[j] <= 0)               //reactants
                        {
                            rnSyns.Add(syns[j]);
                            if (syns[j].ToString().ToLowerInvariant().CompareTo("h2o") == 0)
                            {
                                rnCoefs.Add((double)coefs[j] - 1);
                            }
                            else
                            {
                                rnCoefs.Add((double)coefs[j]);
                            }
                        }
                        else
                        {
                            // Product names are compared case-insensitively for the rename, and
                            // each product keeps its own coefficient.
                            if (syns[j].ToString().ToLowerInvariant().CompareTo("h+") == 0)
                            {
                                prodSyns.Add("H3O+");
                            }
                            else
                            {
                                prodSyns.Add(syns[j]);
                            }
                            prodCoefs.Add(coefs[j]);
                        }
                    }
                    //make sure there is h2o
                    if (!rnSyns.Contains("H2O"))
                    {
                        // With no water among the reactants, one water is added with a coefficient
                        // of -1. For example, HA -> H+ + A- with coefficients (-1, 1, 1) becomes
                        // HA + H2O -> H3O+ + A- with (-1, -1, 1, 1).
                        rnSyns.Add("H2O");
                        rnCoefs.Add(-1.0);
                    }
                    // Products are placed after all reactants, so the species order of a rewritten
                    // reaction can differ from the original.
                    rnSyns.AddRange(prodSyns);
                    rnCoefs.AddRange(prodCoefs);
                    // The rebuilt reaction keeps the name of the original and every other field
                    // except its species and coefficients, so it replaces the original under the
                    // same key.
                    ReactionObject newRN = new ReactionObject(rn.Databank, rn.Id, rn.Name, rn.Type, rn.Basis, rnSyns, rnCoefs, rn.Exponents, rn.EqConsts, rn.Phase, rn.EquationType, rn.SymmetricEqConsts, rn.SymmetricEqConstBasis);
                    rxns.Add(newRN.Name, newRN);
                }
                else
                {
                    rxns.Add(rn.Name, rn);
                }
            }
            myWorkingIReactions = rxns;
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the choice moves; each handler clears the
        /// grid, but only the one that became checked rewrites the reactions and redraws them.
        /// </summary>
        private void h3oRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ClearUpCompareGrid();
            if (h3oRadioButton.Checked)
            {
                UpdateRxnsUsingH3O();
                ShowAllReactions();
            }
        }

        /// <summary>
        /// Reverse of UpdateRxnsUsingH3O: reactions that produce "H3O+" are rebuilt with H+, and
        /// all others are carried over unchanged.
        /// </summary>
        private void UpdateRxnsUsingH()
        {
            if (myWorkingIReactions == null || myWorkingIReactions.Count == 0)
            {
                return;
            }
            SortedList rxns = new SortedList();
            for (int i = 0; i < myWorkingIReactions.Count; i++)
            {
                ReactionObject rn = (ReactionObject)myWorkingIReactions.GetByIndex(i);
                if (rn.Type.ToLowerInvariant().CompareTo("ice") == 0)
                {
                    rxns.Add(rn.Name, rn);
                    continue;
                }
                ArrayList syns = rn.Synonyms;
                ArrayList coefs = rn.Coefficients;
                ArrayList rnSyns = new ArrayList();
                ArrayList rnCoefs = new ArrayList();
                ArrayList prodSyns = new ArrayList();
                ArrayList prodCoefs = new ArrayList();
                ArrayList reactSyns = new ArrayList();
                ArrayList sortedSyns = new ArrayList();


                for (int j = 0; j < syns.Count; j++) 
                {
                    if ((double)coefs[j] <= 0)          // reactants are negative coefficients
                    {
                        reactSyns.Add(syns[j]);
                    }
                    else        //products
                    {
                        sortedSyns.Add(syns[j]);
                    }
                }
                if (sortedSyns.Contains("H3O+"))
                {
                    for (int j = 0; j < syns.Count; j++)
                    {
                        if ((double)coefs[j] <= 0)               //reactants
                        {
                            if (syns[j].ToString().ToLowerInvariant().CompareTo("h2o") == 0)
                            {
                                // Water's coefficient moves one toward zero, and water is dropped
                                // when its coefficient was -1 or above. For example, HA + H2O ->
                                // H3O+ + A- becomes HA -> H+ + A-, and a coefficient of -2 for
                                // water becomes -1.
                                if ((double)coefs[j] < -1)
                                {
                                    rnSyns.Add(syns[j]);
                                    rnCoefs.Add((double)coefs[j] + 1);
                                }
                            }
                            else
                            {
                                rnSyns.Add(syns[j]);
                                rnCoefs.Add((double)coefs[j]);
                            }
                        }
                        else
                        {
                            // H3O+ products are renamed H+ and keep their coefficients; products
                            // are again placed after the reactants.
                            if (syns[j].ToString().ToLowerInvariant().CompareTo("h3o+") == 0)
                            {
                                prodSyns.Add("H+");
                            }
                            else
                            {
                                prodSyns.Add(syns[j]);
                            }
                            prodCoefs.Add(coefs[j]);
                        }
                    }
                    rnSyns.AddRange(prodSyns);
                    rnCoefs.AddRange(prodCoefs);
                    ReactionObject newRN = new ReactionObject(rn.Databank, rn.Id, rn.Name, rn.Type, rn.Basis, rnSyns, rnCoefs, rn.Exponents, rn.EqConsts, rn.Phase, rn.EquationType, rn.SymmetricEqConsts, rn.SymmetricEqConstBasis);
                    rxns.Add(newRN.Name, newRN);
                }
                else
                {
                    rxns.Add(rn.Name, rn);
                }
            }
            myWorkingIReactions = rxns;
        }

        private void hRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ClearUpCompareGrid();
            if (hRadioButton.Checked)
            {
                UpdateRxnsUsingH();
                ShowAllReactions();
            }
        }

        /// <summary>
        /// Get the array list of compounds that compose the displayed reactions
        /// </summary>
        /// <returns>ArrayList of compound names</returns>
        public ArrayList GetGeneratedCompList()
        {
            // Returns null when the grid shows no reactions. Otherwise it returns the species of
            // the checked rows that are not already in the working compound list, without
            // duplicates, in first-seen order.
            if (rxnsBeingShown == null || rxnsBeingShown.Count == 0)
            {
                return null;
            }
            ArrayList comps = new ArrayList();
            for (int i = 1; i <= gridControl1.RowCount; i++)
            {
                if (gridControl1[(uint)i, 1].Style.Value == "1")
                {
                    ReactionObject rn = (ReactionObject)myWorkingIReactions[rxnsBeingShown[i-1]];
                    ArrayList syns = rn.Synonyms;
                    for (int j =0; j <syns.Count; j++)
                    {
                        // When the working compound list is null or empty, nothing passes this
                        // test, so the result is an empty list rather than every species.
                        if (myWorkingCompoundList != null && myWorkingCompoundList.Count > 0 && !myWorkingCompoundList.Contains(syns[j]) && !comps.Contains(syns[j]))
                        {
                            comps.Add(syns[j]);
                        }
                    }
                }
            }
            return comps;
        }

        /// <summary>
        /// Like GetGeneratedCompList, but returns every species of the checked rows, already known
        /// compounds included, once each.
        /// </summary>
        public ArrayList GetGeneratedCompListIncludingExistingCompounds()
        {
            if (rxnsBeingShown == null || rxnsBeingShown.Count == 0)
            {
                return null;
            }
            ArrayList comps = new ArrayList();
            for (int i = 1; i <= gridControl1.RowCount; i++)
            {
                if (gridControl1[(uint)i, 1].Style.Value == "1")
                {
                    ReactionObject rn = (ReactionObject)myWorkingIReactions[rxnsBeingShown[i - 1]];
                    ArrayList syns = rn.Synonyms;
                    for (int j = 0; j < syns.Count; j++)
                    {
                        if (!comps.Contains(syns[j]))
                        {
                                comps.Add(syns[j]);
                        }
                    }
                }
            }
            return comps;
        }

        /// <summary>
        /// Get the array list of selected reactions
        /// </summary>
        /// <returns>ArrayList of selected reactions</returns>
        public ArrayList GetGeneratedRxnList()
        {
            // Returns null when nothing is shown; otherwise it returns the reaction objects of the
            // checked rows, in row order.
            if (rxnsBeingShown == null || rxnsBeingShown.Count == 0)
            {
                return null;
            }
            ArrayList rxns = new ArrayList();
            for (int i = 1; i <= gridControl1.RowCount; i++)
            {
                if (gridControl1[(uint)i, 1].Style.Value == "1")
                {
                    ReactionObject rn = (ReactionObject)myWorkingIReactions[rxnsBeingShown[i - 1]];
                    rxns.Add(rn);
                }
            }
            return rxns;
        }

        private void checkBox_iceformation_CheckedChanged(object sender, EventArgs e)
        {
            ClearUpCompareGrid();
            ShowAllReactions();
        }

        /// <summary>
        /// Water dissociation is decided during the search rather than at display time, so changing
        /// it reruns the full search, but only once a search or SetCompounds has left a reaction
        /// list.
        /// </summary>
        private void checkBox_waterdissociation_CheckedChanged(object sender, EventArgs e)
        {
            if (myWorkingIReactions != null)
            {
                FindElectrolyicRxns();
            }
        }

        /// <summary>
        /// Salt and ice only filter what is displayed, so the grid is just rebuilt from the current
        /// reactions.
        /// </summary>
        private void checkBox_saltformation_CheckedChanged(object sender, EventArgs e)
        {
            ClearUpCompareGrid();
            ShowAllReactions();
        }

        /// <summary>
        /// Marks every reaction row as chosen by setting its check value to "1".
        /// </summary>
        private void button_selectall_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= gridControl1.RowCount; i++)
            {
                if (gridControl1[(uint)i, 1].Style.Value != "1" )
                {
                    gridControl1[(uint)i, 1].Style.Value = "1";
                }
            }
        }

        /// <summary>
        /// Clears the check value of every chosen row, so GetGenerated methods then return empty
        /// lists.
        /// </summary>
        private void button_unselectall_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= gridControl1.RowCount; i++)
            {
                if (gridControl1[(uint)i, 1].Style.Value == "1")
                {
                    gridControl1[(uint)i, 1].Style.Value = "";
                }
            }
        }

	}
}
