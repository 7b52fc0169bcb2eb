namespace BelneLia.APED.Controls64
{
	/// <summary>
	/// Summary description for GlobalControl.
	/// </summary>
	public class GlobalControl
	{        
        /// <summary>
        /// Checked when the wizard form closes; only when true are its results sent to the host.
        /// </summary>
        public static bool bElecWizardData = false; //shows whether data passed to the wizard is ok

        public static bool bElec_Component_Selected = false;
	}
}
