using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BelneLia.APED.Controls64
{
    /// <summary>
    /// Provides a COM interface for launching the electrolyte wizard.
    /// </summary>
    [ComVisible(true)]
    public interface IElectrolyteWizard
    {
        /// <summary>
        /// Initializes the electrolyte wizard with the given APED applcation password.
        /// </summary>
        /// <param name="appPwd">The APED application password.</param>
        unsafe void Initialize(char* appPwd);

        /// <summary>
        /// Launches the electrolyte wizard.
        /// </summary>
        /// <param name="rxnDatabankList">The list of reaction databanks.</param>
        /// <param name="rxnDbankCount">The number of reaction databanks on the list.</param>
        /// <param name="compoundList">The list of compounds.</param>
        /// <param name="compCount">The number of compounds on the list.</param>
        /// <param name="identifierType">The identifier type.</param>
        /// <param name="callBackFnPtr">The call back function pointer.</param>
        /// <param name="rxnDetailsFnPtr">The reaction details call back function pointer.</param>
        /// <param name="henryCompFnPtr">The Henry components call back function pointer.</param>
        unsafe int LaunchElectrolyteWizard(char** rxnDatabankList, int rxnDbankCount, char** compoundList, int compCount,
                                            char* identifierType, int* callBackFnPtr,
                                            int* rxnDetailsFnPtr, int* henryCompFnPtr);
    }
}
