/*
 * A wizard control that hosts one "Reactions" tab holding the reactions view control, with OK and
 * Cancel buttons below it. SetDatabase picks up the compound, property, property-value and
 * reaction managers from the database. SetWorkingCompounds turns the caller's compounds and
 * databanks into name lists and keyed tables, hands them to the view control, and then ShowTabPage
 * has it build its list boxes. Generated compounds and reactions are read back from the view
 * control through pass-through methods. Resizing scales the child controls in proportion to the
 * client area and never lets the control shrink below its size after construction.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelneLia.APED.Controls64
{
	/// <summary>
	/// Child layout is recorded once in the constructor and replayed by OnResize, so children added
	/// later are not rescaled.
	/// </summary>
	public class ElecWizReactionsTabCtl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TabControl tabControlReactions;
		private System.Windows.Forms.TabPage tabPageView;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private BelneLia.APED.Controls64.ElecWizReactionsViewCtl elecWizReactionsViewCtl1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Size just after InitializeComponent; OnResize treats it as the minimum width and height.
		/// </summary>
		private	Rectangle				m_initBounds;
		/// <summary>
		/// Last accepted bounds, so resize events that do not change the size are ignored.
		/// </summary>
		private	Rectangle				m_prevBounds;
		/// <summary>
		/// ChildControl records keyed by control Name; SortedList.Add throws if two children share
		/// a name.
		/// </summary>
		private SortedList			m_Controls = new SortedList();
		private BelneLia.APED.IDatabase myDatabase;
		private BelneLia.APED.ICompoundManager myCompoundManager;
		private BelneLia.APED.IPropertyManager myPropertyManager;
		private BelneLia.APED.IPropertyValueManager myPropertyValueManager;
		private BelneLia.APED.IIdentifier myIdentifier;
		/// <summary>
		/// Stays null until SetWorkingCompounds runs with tab index 0 or 1; ShowTabPage checks it
		/// before asking the view control to fill its list boxes.
		/// </summary>
		System.Collections.ICollection myWorkingICompounds = null;
		private BelneLia.APED.IReactionManager myReactionManager;

		/// <summary>
		/// Exposed through UpdateRxns and not read anywhere in this control.
		/// </summary>
		bool shouldUpdateRxns = true;

		public ElecWizReactionsTabCtl()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because only then does Controls hold the tab
			// control and both buttons that will be recorded.
			SaveOrigBounds();
			elecWizReactionsViewCtl1.TabControl = this;
		}


		private void SaveOrigBounds()
		{
			m_initBounds = this.Bounds;
			m_prevBounds = m_initBounds;

			if (this.Controls != null && this.Controls.Count > 0)
			{
				foreach (Control c in this.Controls)
				{
					// ResizeAllControls multiplies the record's X, Y, W and H by the client size,
					// so these values act as proportions of the control.
					IChildControl  childCtl	= new ChildControl(this,c);
					m_Controls.Add(c.Name, childCtl);
				}
			}
		}
		/// <summary>
		/// OnResize.
		/// </summary>
		private void OnResize(object sender, System.EventArgs e)
		{
			// test for multiple resize events
			Rectangle	newBounds = this.Bounds;
			if (newBounds.Height != m_prevBounds.Height ||
				newBounds.Width != m_prevBounds.Width)
			{
				// test for minimum size
				if (newBounds.Height < m_initBounds.Height)
					this.SetBounds(this.Bounds.Left,this.Bounds.Top,this.Bounds.Width,m_initBounds.Height,BoundsSpecified.Height);
				// A width check like the height check above: with the initial 523 wide, a drag to
				// 400 is set back to 523, and the height is left alone.
				if (newBounds.Width  < m_initBounds.Width)
					this.SetBounds(this.Bounds.Left,this.Bounds.Top,m_initBounds.Width,this.Bounds.Height,BoundsSpecified.Width);

				// save for next pass
				m_prevBounds = this.Bounds;
				// Client size rather than Bounds is passed, so borders are excluded from the
				// scaling.
				ResizeAllControls(this.ClientSize.Width,this.ClientSize.Height);
			}
		}


		/// <summary>
		/// Resize all controls on the panel.
		/// </summary>
		public void ResizeAllControls(int width, int height)
		{
			if (m_Controls != null && m_Controls.Count > 0)
			{
				foreach (IChildControl childCtl in m_Controls.Values)
				{
					Control c	= childCtl.Child;
					// The cast truncates; for example X = 0.1 with a width of 605 gives 60.5,
					// which becomes x = 60.
					int x		= (int)((childCtl.X * width));
					int y		= (int)((childCtl.Y * height));
					int w		= (int)((childCtl.W * width));
					int h		= (int)((childCtl.H * height));
					c.SetBounds(x,y,w,h);
				}
			}

			this.Refresh();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.tabControlReactions = new System.Windows.Forms.TabControl();
			this.tabPageView = new System.Windows.Forms.TabPage();
			this.elecWizReactionsViewCtl1 = new BelneLia.APED.Controls64.ElecWizReactionsViewCtl();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.tabControlReactions.SuspendLayout();
			this.tabPageView.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlReactions
			// 
			this.tabControlReactions.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.tabControlReactions.Controls.Add(this.tabPageView);
			this.tabControlReactions.Location = new System.Drawing.Point(3, 3);
			this.tabControlReactions.Name = "tabControlReactions";
			this.tabControlReactions.SelectedIndex = 0;
			this.tabControlReactions.Size = new System.Drawing.Size(517, 471);
			this.tabControlReactions.TabIndex = 0;
			this.tabControlReactions.Resize += new System.EventHandler(this.tabControlReactions_Resize);
			// 
			// tabPageView
			// 
			this.tabPageView.Controls.Add(this.elecWizReactionsViewCtl1);
			this.tabPageView.Location = new System.Drawing.Point(4, 22);
			this.tabPageView.Name = "tabPageView";
			this.tabPageView.Size = new System.Drawing.Size(509, 445);
			this.tabPageView.TabIndex = 0;
			this.tabPageView.Text = "Reactions";
			this.tabPageView.Resize += new System.EventHandler(this.tabPageView_Resize);
			// 
			// elecWizReactionsViewCtl1
			// 
			this.elecWizReactionsViewCtl1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
			this.elecWizReactionsViewCtl1.Location = new System.Drawing.Point(3, 3);
			this.elecWizReactionsViewCtl1.Name = "elecWizReactionsViewCtl1";
			this.elecWizReactionsViewCtl1.Size = new System.Drawing.Size(505, 435);
			this.elecWizReactionsViewCtl1.TabControl = null;
			this.elecWizReactionsViewCtl1.TabIndex = 0;
			this.elecWizReactionsViewCtl1.Resize += new System.EventHandler(this.elecWizReactionsViewCtl1_Resize);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(126, 491);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 24);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			
			
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(320, 491);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 24);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// ElecWizReactionsTabCtl
			// 
			this.Controls.Add(this.tabControlReactions);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);			
			this.Name = "ElecWizReactionsTabCtl";
			this.Size = new System.Drawing.Size(523, 527);
			this.Resize += new System.EventHandler(this.OnResize);
			this.tabControlReactions.ResumeLayout(false);
			this.tabPageView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		public void RefreshAll()
		{
			this.Refresh();
		}

		private void elecWizReactionsViewCtl1_Resize(object sender, System.EventArgs e)
		{
						
		}

		private void tabPageView_Resize(object sender, System.EventArgs e)
		{
		
		}

		private void tabControlReactions_Resize(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// The flag records that the wizard data was accepted; ParentForm must be non-null or the
		/// Close call throws.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			GlobalControl.bElecWizardData=true;			
			this.ParentForm.Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Marks the wizard data as not accepted before closing the host form.
			GlobalControl.bElecWizardData=false;			
			this.ParentForm.Close();
		}

		private void elecWizReactionsViewCtl1_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Each manager is replaced only when it is null or its database alias differs, compared
		/// without regard to case, from the new database's alias. A database that lacks the
		/// matching interface leaves the previous manager in place.
		/// </summary>
		public void SetDatabase(IDatabase database) 
		{
			myDatabase = database;
			if (myCompoundManager == null || myDatabase.Alias.ToLower().CompareTo(myCompoundManager.Database.Alias.ToLower()) != 0)
			{
				ISupportsCompounds supComp = myDatabase as ISupportsCompounds;
				if (supComp != null)
				{
					myCompoundManager = supComp.CompoundManager;
				}
			}
			if (myPropertyManager == null || myDatabase.Alias.ToLower().CompareTo(myPropertyManager.Database.Alias.ToLower()) != 0)
			{
				ISupportsProperties supProp = myDatabase as ISupportsProperties;
				if (supProp != null)
				{
					myPropertyManager = supProp.PropertyManager;
				}
			}
			if (myPropertyValueManager == null || myDatabase.Alias.ToLower().CompareTo(myPropertyValueManager.Database.Alias.ToLower()) != 0)
			{
				ISupportsPropertyValues supPropVal = myDatabase as ISupportsPropertyValues;
				if (supPropVal != null)
				{
					myPropertyValueManager = supPropVal.PropertyValueManager;
				}
			}

			// reaction mgr
			if (myReactionManager == null || myDatabase.Alias.ToLower().CompareTo(myReactionManager.Database.Alias.ToLower()) != 0)
			{
				ISupportsReactions supRxn = myDatabase as ISupportsReactions;
				if (supRxn != null)
				{
					myReactionManager = supRxn.ReactionManager;
				}
			}
			// The "NAME" identifier is fetched on the first call only and is not fetched again
			// when the database changes.
			if (myIdentifier == null)
			{
				myCompoundManager.GetIdentifier("NAME", ref myIdentifier);
			}
		}

		/// <summary>
		/// Set the working compounds for editing. In this case they have been saved
		/// in a special context by the calling wizard. This context will be iterated through in this control.
		/// </summary>
		/// <param name="workingICompoundList"></param>
		/// <param name="workingIDatabankList"></param>

		[System.Security.Permissions.StrongNameIdentityPermission(System.Security.Permissions.SecurityAction.Assert, PublicKey="00240000048000009400000006020000002400005253413100040000010001006f3ee58866ffab8eb756cb2b21145fe5681c6e596dd1b677cce9b7231737c78ed675cedde2d76ebb8cf3d768d60fee51cdcaf996c115041eac4b7e4e6645d7479f9ff849317ccaefd44cb2756922a463e07e90bb02a3fe56077445bb2bdcb3d2461c79bd13909210548ea3424909f9c118cd6aabee1a3463cec5faba821540af")]
		public void SetWorkingCompounds(ICollection workingICompoundList, ICollection workingIDatabankList)
		{
			// banks keeps "alias.name" keys in the order first seen; banksBanks maps each key to
			// its databank.
			ArrayList				banks				= new ArrayList();
			SortedList				banksBanks			= new SortedList();

			// Set up working compounds
			int idx = tabControlReactions.SelectedIndex;
			// With the single tab page the selected index is normally 0, so the compounds are
			// loaded.
			if (idx == 0 || idx == 1)
			{
				myWorkingICompounds = workingICompoundList;
				System.Collections.ArrayList	compoundIds					= new System.Collections.ArrayList();
				System.Collections.ArrayList	compoundTraceNames			= new System.Collections.ArrayList();
				SortedList						allICompoundTrace			= new SortedList();

				foreach (ICompound iComp in workingICompoundList) 
				{
					compoundIds.Add(iComp.Id.ToString());
					compoundTraceNames.Add(iComp.Compound2Name);
					// Keyed by Compound2Name, so two compounds with the same name make Add throw.
					allICompoundTrace.Add(iComp.Compound2Name, iComp);
				}

				//Set data banks
				foreach (IDatabank iDatabank in workingIDatabankList) 
				{
					// A databank "B" in a database with alias "A" gives the key "A.B"; repeated
					// keys are skipped.
					string bankName = iDatabank.Database.Alias + '.' + iDatabank.Name;
							
					if (!banksBanks.ContainsKey(bankName)) 
					{
						banks.Add(bankName);
						banksBanks.Add(bankName, iDatabank);
					} // end if not in sorted list
				}

				// Set compound collections from the user data
				elecWizReactionsViewCtl1.SetCompounds(compoundTraceNames, allICompoundTrace, banks, banksBanks, null, null, null);
			}
			
			/* Set tab page content appropriate to tab selected */
			ShowTabPage(idx);
		}

		/// <summary>
		/// Builds text such as "NaCl  &lt;----&gt;  Na+  +  Cl-". Coefficients of zero or less go
		/// to the left side, where they are printed negated, and positive ones go to the right. The
		/// coefficient is left out when it is 1.
		/// </summary>
		public string GetReactionEquation(ReactionObject	rObj) 
		{
			System.Collections.ArrayList tempComps=rObj.Synonyms;
			System.Collections.ArrayList tempCoeffs=rObj.Coefficients;
			System.Collections.ArrayList tempConstants=rObj.EqConsts;
			System.Collections.ArrayList compNameNeg=new System.Collections.ArrayList();
			System.Collections.ArrayList compCoeffsNeg=new System.Collections.ArrayList();
			System.Collections.ArrayList tempCompsPos=new System.Collections.ArrayList();	
			System.Collections.ArrayList tempCoeffsPos=new System.Collections.ArrayList();	
			

								

			for (int j=0;j<tempComps.Count;j++)
			{
				
								
				// A zero coefficient lands on the left but prints no term; only its separator
				// handling and the SALT suffix still apply.
				if ((double)tempCoeffs[j]<=0)
				{
					
					compNameNeg.Add(tempComps[j]);
					compCoeffsNeg.Add(tempCoeffs[j]);
				}
				else
					
				{
						
					tempCompsPos.Add(tempComps[j]);
					tempCoeffsPos.Add(tempCoeffs[j]);

				}


			}

	

			string compNames="";

			// Assumes at least one non-positive coefficient. k is the last left coefficient; when
			// it is 0 the " + " before that term is dropped. For A, B, C with -1, -2, 0 this gives
			// "A + 2 B".
			double k=(double)compCoeffsNeg[compCoeffsNeg.Count-1];
			for (int j=0;j<compNameNeg.Count;j++)
			{

							
				double coeff;
				coeff=-1*(double)compCoeffsNeg[j];

				if (j==compNameNeg.Count-1)
				{
					if (coeff!=0)
					{
						if (coeff==1)
							compNames+=compNameNeg[j];
						else
							compNames=compNames+coeff.ToString()+" "+compNameNeg[j];
					}

					// For SALT reactions "(S)" is added to every left species except water
					// (case-insensitive "h2o"), even when its coefficient is 0.
					if (rObj.Type=="SALT")
						if (compNameNeg[j].ToString().ToLowerInvariant().CompareTo("h2o")!=0) 
							compNames+="(S)";
				}
				else
				{
					if (coeff!=0)
					{
						if (coeff==1)
							compNames+=compNameNeg[j];
						else
							compNames=compNames+coeff.ToString()+" "+compNameNeg[j];
					}
			

					if (rObj.Type=="SALT")
						if (compNameNeg[j].ToString().ToLowerInvariant().CompareTo("h2o")!=0) 
							compNames+="(S)";
					if (coeff!=0)
					{
						if (k!=0 || j!=compNameNeg.Count-2)
							compNames+=" + ";
					}
				
				}

				

				
			}

		
								
			string presNames="";
			// Right-side terms are joined by "  +  " with two spaces on each side, wider than the
			// left side's " + ".
			for (int j=0;j<tempCompsPos.Count;j++)
			{
					
				
				
				if (j==tempCompsPos.Count-1)
				{
					if ((double)tempCoeffsPos[j]==1)
						presNames+=tempCompsPos[j];
					else
						presNames=presNames+tempCoeffsPos[j].ToString()+" " +tempCompsPos[j];
				}
				else
				{
					if ((double)tempCoeffsPos[j]==1)
                        presNames=presNames+tempCompsPos[j] + "  +  ";
					else
						presNames=presNames+tempCoeffsPos[j].ToString()+" " +tempCompsPos[j] + "  +  ";
				}					

			}

			string reactionString;
			
			reactionString=compNames;
			// STOIC, SALT, WATER and ICE are written as equilibria with a two-way arrow; every
			// other type gets a one-way arrow.
			if ((rObj.Type=="STOIC")||(rObj.Type=="SALT")||(rObj.Type=="WATER")||(rObj.Type=="ICE"))
				reactionString+= "  <---->  ";
			else
				reactionString+= "  ---->  ";
			reactionString+=presNames;

			return reactionString;
		}
		

		/// <summary>
		/// Called when new reaction data is loaded to refresh the reaction edit tab
		/// </summary>
		/// <param name="workingReactions"></param>
		public void SetWorkingReactionsForEditCtl(System.Collections.ICollection workingReactions) {
		}

		/// <summary>
		/// Return the working database.
		/// </summary>
		public IDatabase Database
		{
			get
			{
				return myDatabase;
			}
		}

		public void  ActivateAddCompounds()
		{
		}

		/// <summary>
		/// Show the appropriate page and do and calculations necessary.
		/// </summary>
		/// <param name="index"></param>
		private void ShowTabPage(int index)
		{
			// Only index 0 with compounds loaded makes the view control rebuild its list boxes;
			// every path ends in a repaint.
			if (index == 0)
			{
				// Add
				if (myWorkingICompounds == null)
				{
					// this should never happen
					ActivateAddCompounds();
				}
				else
				{
					elecWizReactionsViewCtl1.SetupListBoxs();
					
				}
			}
			else
			{
				
			}
			this.Refresh();
		}

		/// <summary>
		/// Return the working reaction manager.
		/// </summary>
		public IReactionManager ReactionManager
		{
			get
			{
				return myReactionManager;
			}
		}
		
		public ICompoundManager CompoundManager
		{
			get
			{
				return myCompoundManager;
			}
		} 

		/// <summary>
		/// Stored flag only; this control neither reads nor changes it itself.
		/// </summary>
		public bool UpdateRxns
		{
			get { return shouldUpdateRxns; }
			set { shouldUpdateRxns = value; }
		}
        #region Save Changes
        public void SaveReactionChanges()
        {
        }

        public void PopulateRxns() 
        {
            // The reaction search runs inside the view control on the compounds given to it by
            // SetWorkingCompounds.
            elecWizReactionsViewCtl1.FindElectrolyicRxns();
        }

        /// <summary>
        /// Returns the generated compounds
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList GetGeneratedCompList() 
        {
           // Returns the view control's list unchanged, so callers see the same ArrayList the view
           // control holds.
           return (elecWizReactionsViewCtl1.GetGeneratedCompList());
        }


        /// <summary>
        /// Returns the generated compounds, including the existing ones
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList GetGeneratedCompListIncludingExistingCompounds()
        {
            // Like GetGeneratedCompList, but the view control also includes the compounds that
            // already existed.
            return (elecWizReactionsViewCtl1.GetGeneratedCompListIncludingExistingCompounds());
        }

        /// <summary>
        /// Returns the generated reactions
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList GetGeneratedRxnList()
        {
            // The reactions produced by the view control's search in PopulateRxns.
            return (elecWizReactionsViewCtl1.GetGeneratedRxnList());
        }

        #endregion
		
	} 
}
