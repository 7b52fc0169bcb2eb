/*
 * Hosts a reactions tab control where the user works with compounds and reactions, and when the
 * form closes it sends the results out through three native function pointers supplied by the
 * caller. The parameterized constructor turns those pointers into delegates, takes one database
 * key from the passed table, resolves an identifier through that database's compound manager,
 * builds the controls and fills the tab control with compounds. Both constructors record each
 * top-level child in m_Controls after InitializeComponent, so ResizeAllControls can later rescale
 * them on load and on resize. On FormClosed, if GlobalControl.bElecWizardData is set, ProcessData
 * copies compound names, Henry components and reaction details into unmanaged memory, calls back,
 * and frees that memory again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BelneLia.APED.Controls64
{
	/// <summary>
	/// Summary description for ElecWizForm.
	/// </summary>
	public class ElecWizForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer container; Dispose releases it only when disposing is true and it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Keys are IDatabase objects and each value is an ArrayList; ShowAllCompounds adds all of
		/// those lists to the local compound list.
		/// </summary>
		private Hashtable my_dbase_dbank_tbl;
        /// <summary>
        /// Keyed by the same IDatabase objects; each value is a Hashtable whose values are
        /// IEngineCompound entries.
        /// </summary>
        private Hashtable my_comps_from_all_db_tbl;
		/// <summary>
		/// Filled through the ref argument of CM.GetIdentifier and handed to every CompoundObject
		/// that ShowAllCompounds builds.
		/// </summary>
		private BelneLia.APED.IIdentifier myIdentifier;
		private BelneLia.APED.IDatabase myDatabase;

		/// <summary>
		/// Every string passed to these delegates is an ANSI copy that ProcessData frees as soon as
		/// the call returns, so the pointer is valid only during the call.
		/// </summary>
		private unsafe delegate int CallBackToHysys(char* x);
        private unsafe delegate int GetHenryComponentListCallback(char* hcompAlias);
		/// <summary>
		/// compListSize points to the number of entries in compAliases, and eqConsts is null when a
		/// reaction has no equilibrium constants.
		/// </summary>
		private unsafe delegate int GetRxnDetailsCallback(char* type, char* basis, int* compListSize,
            char** compAliases, double* stoicCoeffs, double* eqConsts);
        /// <summary>
        /// Kept in fields so the delegates stay referenced for the lifetime of the form.
        /// </summary>
        private CallBackToHysys hysysCallBackFn;
        private GetRxnDetailsCallback get_rxn_details_callback;
        private GetHenryComponentListCallback get_henry_componentlist_callback;
		private ElecWizReactionsTabCtl elecWizReactionsTabCtl1;
		/// <summary>
		/// Bounds right after layout; ElecWizForm_Resize uses them as the smallest height and width
		/// allowed.
		/// </summary>
		private Rectangle m_initBounds;
		/// <summary>
		/// Last accepted bounds, compared in ElecWizForm_Resize so that events without a size
		/// change are skipped.
		/// </summary>
		private Rectangle m_prevBounds;
		/// <summary>
		/// Keyed by control Name; SortedList.Add throws on a duplicate key, so two children with
		/// the same Name make the constructor throw.
		/// </summary>
		private SortedList m_Controls = new SortedList();

		/// <summary>
		/// Leaves the database tables, identifier and callback delegates null and does not call
		/// ShowCompounds.
		/// </summary>
		public ElecWizForm()
		{
			InitializeComponent();
			m_initBounds = this.Bounds;
			m_prevBounds = m_initBounds;
			//populate controls
			if(this.Controls != null && this.Controls.Count > 0)
			{

				foreach(Control childControl in this.Controls)
				{
					IChildControl p = new ChildControl(this, childControl);
					m_Controls.Add(childControl.Name, p);
				}
			}
			this.Refresh();
		}

		public ElecWizForm(Hashtable dbase_dbank_tbl, Hashtable comps_from_all_db_tbl, string iid,
            IntPtr call_back_ptr, IntPtr get_rxn_details_ptr, IntPtr get_henry_complist_ptr)
		{
            m_Controls = new SortedList();
			my_dbase_dbank_tbl = dbase_dbank_tbl;
            my_comps_from_all_db_tbl = comps_from_all_db_tbl;
			// Marshal.GetDelegateForFunctionPointer throws ArgumentNullException for a zero
			// pointer, so all three pointers must be set.
			this.hysysCallBackFn = (CallBackToHysys)Marshal.GetDelegateForFunctionPointer(
                                                                           call_back_ptr, typeof(CallBackToHysys));

            this.get_rxn_details_callback = (GetRxnDetailsCallback)Marshal.GetDelegateForFunctionPointer(
                                                                          get_rxn_details_ptr, typeof(GetRxnDetailsCallback));

            this.get_henry_componentlist_callback = (GetHenryComponentListCallback)Marshal.GetDelegateForFunctionPointer(
                                                                                          get_henry_complist_ptr, typeof(GetHenryComponentListCallback));            
			// Hashtable key order is not defined, so when there are several databases, which one
			// becomes myDatabase is arbitrary; an empty table makes GetValue(0) throw.
			System.Array arr = Array.CreateInstance(typeof(IDatabase), my_dbase_dbank_tbl.Count);
			my_dbase_dbank_tbl.Keys.CopyTo(arr,0);
			myDatabase = (IDatabase)arr.GetValue(0);
			// The cast throws InvalidCastException if the chosen database does not implement
			// ISupportsCompounds.
			ISupportsCompounds isprops = (ISupportsCompounds)myDatabase;
			ICompoundManager CM = isprops.CompoundManager;
			CM.GetIdentifier(iid,ref myIdentifier);
			InitializeComponent();
			// Must follow both GetIdentifier and InitializeComponent, since it needs myIdentifier
			// and the tab control.
			ShowCompounds();
			// Captured after ShowCompounds, so the size at that point becomes the minimum size.
			m_initBounds = this.Bounds;
			m_prevBounds = m_initBounds;
			//populate controls
			if(this.Controls != null && this.Controls.Count > 0)
			{

				foreach(Control childControl in this.Controls)
				{
					IChildControl p = new ChildControl(this, childControl);
					m_Controls.Add(childControl.Name, p);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager res = new System.ComponentModel.ComponentResourceManager(typeof(ElecWizForm));

            this.elecWizReactionsTabCtl1 = new BelneLia.APED.Controls64.ElecWizReactionsTabCtl();
            this.SuspendLayout();
            // 
            // elecWizReactionsTabCtl1
            // 
            this.elecWizReactionsTabCtl1.Location = new System.Drawing.Point(8, 4);
            this.elecWizReactionsTabCtl1.Name = "elecWizReactionsTabCtl1";
            this.elecWizReactionsTabCtl1.Size = new System.Drawing.Size(523, 527);
            this.elecWizReactionsTabCtl1.TabIndex = 0;
            this.elecWizReactionsTabCtl1.UpdateRxns = true;
            this.elecWizReactionsTabCtl1.Resize += new System.EventHandler(this.elecWizReactionsTabCtl1_Resize);
            // 
            // ElecWizForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(536, 542);
            this.Controls.Add(this.elecWizReactionsTabCtl1);
            this.Icon = ((System.Drawing.Icon)(res.GetObject("$this.Icon")));
            this.Name = "ElecWizForm";
            this.Text = "Electrolyte Wizard";
            this.ShowInTaskbar = false;
            this.MinimumSizeChanged += new System.EventHandler(this.ElecWizForm_MinimumSizeChanged);
            this.Load += new System.EventHandler(this.ElecWizForm_Load);
            this.RegionChanged += new System.EventHandler(this.ElecWizForm_RegionChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ElecWizForm_MouseClick);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ElecWizForm_DragDrop);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ElecWizForm_FormClosed);
            this.DockChanged += new System.EventHandler(this.ElecWizForm_DockChanged);
            this.Move += new System.EventHandler(this.ElecWizForm_Move);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ElecWizForm_FormClosing);
            this.Resize += new System.EventHandler(this.ElecWizForm_Resize);
            this.LocationChanged += new System.EventHandler(this.ElecWizForm_LocationChanged);
            this.MaximumSizeChanged += new System.EventHandler(this.ElecWizForm_MaximumSizeChanged);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Applies the scaling once, at the initial client size.
        /// </summary>
        private void ElecWizForm_Load(object sender, System.EventArgs e)
        {
            this.ResizeAllControls(this.ClientSize.Width, this.ClientSize.Height);
        }

		private void ElecWizForm_Resize(object sender, System.EventArgs e)
		{
			//validate height and width
			Rectangle newBounds = this.Bounds;
			// Comparing only width and height means a pure move does not rescale the children.
			if(newBounds.Height != m_prevBounds.Height || newBounds.Width != m_prevBounds.Width)
			{
				// Clamps to the initial size: with an initial height of 580 and a drag down to
				// 400, the height is set back to 580. SetBounds raises Resize again, and the
				// nested call repeats these checks with the clamped size.
				if(newBounds.Height < m_initBounds.Height)
				{
					this.SetBounds(this.Bounds.Left, this.Bounds.Top, this.Bounds.Width, m_initBounds.Height, BoundsSpecified.Height);					
				}
				if(newBounds.Width < m_initBounds.Width)
				{
					this.SetBounds(this.Bounds.Left, this.Bounds.Top, m_initBounds.Width, this.Bounds.Height, BoundsSpecified.Width);					
				}
				// Stored after clamping, so the next event is compared against the size actually
				// applied.
				m_prevBounds = this.Bounds;
				this.ResizeAllControls(this.ClientSize.Width, this.ClientSize.Height);
			}
		}

		private void elecWizReactionsTabCtl1_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Each child's bounds are its stored factors times the client size, truncated by the int
		/// cast; with p.X = 0.5 and width 536, x_val = 268.
		/// </summary>
		public void ResizeAllControls(int width,int height)
		{
			if(m_Controls!=null && m_Controls.Count > 0)
			{
				foreach(IChildControl p in m_Controls.Values)
				{
					Control ctrl = p.Child;
					int x_val = (int) (p.X * width);
					int y_val = (int) (p.Y * height);
					int w_val = (int) (p.W * width);
					int h_val = (int) (p.H * height);
					ctrl.SetBounds(x_val, y_val, w_val, h_val);
				}
			}
			this.Refresh();
		}

		private void ElecWizForm_FormClosed(object sender, FormClosedEventArgs e)
		{           
            // Only when this shared flag is true is any data sent through the native callbacks.
            if (GlobalControl.bElecWizardData)
            {
                this.ProcessData();
            }
			this.Close();
		}

		private void ElecWizForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void ElecWizForm_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void ElecWizForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
		}

		private void ElecWizForm_MinimumSizeChanged(object sender, System.EventArgs e)
		{
		}

		private void ElecWizForm_MaximumSizeChanged(object sender, System.EventArgs e)
		{
		}

		private void ElecWizForm_Move(object sender, System.EventArgs e)
		{
		}

		private void ElecWizForm_RegionChanged(object sender, System.EventArgs e)
		{
		}

		private void ElecWizForm_LocationChanged(object sender, System.EventArgs e)
		{
		}

		private void ElecWizForm_DockChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Builds the global list from every database's compounds, de-duplicated by alias, and the
		/// local list from the per-database ArrayLists, then passes both to the tab control.
		/// </summary>
		private void ShowAllCompounds()
		{
			// First collect all compounds from the Global Compound Database
			ArrayList globalCompoundList = new ArrayList();
			ArrayList localCompoundList = new ArrayList();
			Hashtable uniqueCompList = new Hashtable();

			// With no compounds from any database, the global list stays empty and the tab control
			// is switched to adding compounds; the local lists are still collected.
			if (this.my_comps_from_all_db_tbl.Count > 0)
			{
				foreach (BelneLia.APED.IDatabase db in this.my_dbase_dbank_tbl.Keys)                                              
				{
                    Hashtable db_comp_tbl = (Hashtable)my_comps_from_all_db_tbl[db];
                    foreach (BelneLia.APED.IEngineCompound en_comp in db_comp_tbl.Values)
                    {
                        // The first compound seen with a given alias wins, and the order follows
                        // Hashtable enumeration, so which database supplies it is not fixed.
                        if (!(uniqueCompList.ContainsKey(en_comp.CompoundAlias)))
                        {
                            CompoundObject cobj = new CompoundObject(en_comp.CompoundIndex, en_comp.CompoundName,
                                en_comp.CompoundAlias, "",
                                "", myIdentifier,
                                BelneLia.APED.CompoundType.Pure, BelneLia.APED.InteractionType.None, false);
                            globalCompoundList.Add(cobj);
                            uniqueCompList.Add(en_comp.CompoundAlias, en_comp.CompoundAlias);
                        }                        
                    }
				}
			}
            else
            {
                this.elecWizReactionsTabCtl1.ActivateAddCompounds();                
            }
			foreach (ArrayList dbankList in this.my_dbase_dbank_tbl.Values)
			{
				localCompoundList.AddRange(dbankList);
			}


			this.elecWizReactionsTabCtl1.SetWorkingCompounds(globalCompoundList, localCompoundList);

		}

		private void ShowCompounds()
		{
			if(this.elecWizReactionsTabCtl1 != null)
			{
				// A database is set only if the tab control has none yet.
				if(this.elecWizReactionsTabCtl1.Database == null)
					this.elecWizReactionsTabCtl1.SetDatabase(myDatabase);
				this.ShowAllCompounds();
				this.elecWizReactionsTabCtl1.Refresh();
			}
		}

        /// <summary>
        /// Sends in a fixed order: generated compound names, then Henry components, then each
        /// reaction. Every unmanaged buffer is freed right after its callback, and callback return
        /// values are ignored.
        /// </summary>
        private unsafe void ProcessData()
        {
            //Create compound hashset to check if they are in Hysys
            Hashtable hysysCompList = new Hashtable();
            // Fixed upper-case aliases; only a generated compound whose upper-cased alias is in
            // this set is sent as a Henry component.
            hysysCompList.Add("CO2", "CO2");
            hysysCompList.Add("H2S", "H2S");
            hysysCompList.Add("CL2", "CL2");
            hysysCompList.Add("HCLO", "HCLO");
            hysysCompList.Add("HI", "HI");
            hysysCompList.Add("O2S", "O2S");
            hysysCompList.Add("H3N", "H3N");
            hysysCompList.Add("CHN", "CHN");
            hysysCompList.Add("H3PO4", "H3PO4");
            hysysCompList.Add("HCL", "HCL");
            hysysCompList.Add("H2", "H2");
            hysysCompList.Add("O2", "O2");
            hysysCompList.Add("N2", "N2");
            Hashtable henryCompList = new Hashtable();

            ArrayList generatedCompList = this.elecWizReactionsTabCtl1.GetGeneratedCompList();
            ArrayList genCompListWithExistingCompounds = this.elecWizReactionsTabCtl1.GetGeneratedCompListIncludingExistingCompounds();
            if (genCompListWithExistingCompounds != null)
            {
                for (int i = 0; i < genCompListWithExistingCompounds.Count; i++)
                {
                    // Upper-casing lets "co2" match "CO2"; the string cast throws if an element is
                    // not a string.
                    string alias = ((string)(genCompListWithExistingCompounds[i])).ToUpperInvariant();
                    if (hysysCompList.ContainsKey(alias))
                    {
                        // Skips an alias that is already present, so each Henry component is sent
                        // once even if the list repeats it.
                        if (!(henryCompList.Contains(alias)))
                            henryCompList.Add(alias, alias);
                    }
                }
            }

            ArrayList generatedRxnList = this.elecWizReactionsTabCtl1.GetGeneratedRxnList();

            // Pass all selected compound names to hysys one by one for it to create compounds
            if (generatedCompList != null)
            {
                for (int i = 0; i < generatedCompList.Count; i++)
                {
                    // ANSI copy, released right after the callback returns.
                    char* charTempStr = (char*)Marshal.StringToHGlobalAnsi((string)generatedCompList[i]);
                    this.hysysCallBackFn(charTempStr);
                    Marshal.FreeHGlobal((IntPtr)charTempStr);
                }
            }

            // first send pre-defined henry components
            foreach (DictionaryEntry de in henryCompList)
            {
                char* compName = (char*)Marshal.StringToHGlobalAnsi((string)de.Key);
                this.get_henry_componentlist_callback(compName);
                Marshal.FreeHGlobal((IntPtr)compName);
            }

            if (generatedRxnList != null)
            {
                for (int i = 0; i < generatedRxnList.Count; i++)
                {
                    ReactionObject rxnobj = (ReactionObject)generatedRxnList[i];
                    int synList_size = rxnobj.Synonyms.Count;
                    
                    int eqConst_size = rxnobj.EqConsts.Count;
                    
                    int coef_size = rxnobj.Coefficients.Count;
                    double* eqArray = (double*)Marshal.AllocHGlobal(eqConst_size * sizeof(double));
                    double* coefArray = (double*)Marshal.AllocHGlobal(coef_size * sizeof(double));
                    // The pointer array is at least 200 bytes; for example, 3 synonyms on a 64-bit
                    // process need 24 bytes, but 200 are allocated.
                    char** chStr_ptrArray = (char**)Marshal.AllocHGlobal(Math.Max(200, synList_size * sizeof(char*)));
                    // The count goes to the callback through a pointer, as the delegate signature
                    // requires.
                    int* synList_size_ptr = (int*)Marshal.AllocHGlobal(sizeof(int));
                    *synList_size_ptr = synList_size;

                    char* type = (char*)Marshal.StringToHGlobalAnsi(rxnobj.Type);
                    char* basis = (char*)Marshal.StringToHGlobalAnsi(rxnobj.Basis);

                    // handling the case where the history table does not output eqConstants.
                    if (eqConst_size == 0)
                    {
                        // With no constants, a null eqArray is passed; the later FreeHGlobal on a
                        // zero pointer does nothing.
                        Marshal.FreeHGlobal((IntPtr)eqArray);
                        eqArray = null;
                    }
                    else
                    {
                        for (int ii = 0; ii < eqConst_size; ii++)
                        {
                            // Unboxing cast: each element must be a boxed double, and any other
                            // boxed type throws InvalidCastException.
                            eqArray[ii] = (double)rxnobj.EqConsts[ii];
                        }
                    }

                    for (int ii = 0; ii < coef_size; ii++)
                    {
                        coefArray[ii] = (double)rxnobj.Coefficients[ii];
                    }

                    for (int j = 0; j < synList_size; j++)
                    {
                        chStr_ptrArray[j] = (char*)Marshal.StringToHGlobalAnsi((string)rxnobj.Synonyms[j]);
                    }

                    // send rxn info to hysys
                    this.get_rxn_details_callback(type, basis, synList_size_ptr, chStr_ptrArray, coefArray, eqArray);

                    Marshal.FreeHGlobal((IntPtr)type);
                    Marshal.FreeHGlobal((IntPtr)basis);
                    Marshal.FreeHGlobal((IntPtr)eqArray);
                    Marshal.FreeHGlobal((IntPtr)coefArray);
                    // Each synonym string is freed before the pointer array that holds it.
                    for (int j = 0; j < synList_size; j++)
                    {
                        Marshal.FreeHGlobal((IntPtr)chStr_ptrArray[j]);
                    }
                    Marshal.FreeHGlobal((IntPtr)chStr_ptrArray);
                    Marshal.FreeHGlobal((IntPtr)synList_size_ptr);
                }
            }
        }
	}
}
