using System.Collections;
using System.Windows.Forms;

namespace BelneLia.APED.Controls64
{
    /// <summary>
    /// Interface for controls that can contain other controls.
    /// </summary>
    public interface IParentControl
    {
        /// <summary>
        /// Gets or sets the given control's parent.
        /// </summary>
        Control Parent { get; set; }

        /// <summary>
        /// The given control's level.
        /// </summary>
        int Level { get; set; }

        /// <summary>
        /// The given control's name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The controls contained within the given control.
        /// </summary>
        Control.ControlCollection Controls { get; set; }

        /// <summary>
        /// The number of controls in the Controls property.
        /// </summary>
        int Count { get; set; }

        /// <summary>
        /// The index of each control based on its Name. The key is the name of the control.
        /// </summary>
        SortedList ControlIndexs { get; set; }

        /// <summary>
        /// The bounds of the contained controls.
        /// </summary>
        SortedList ControlBounds { get; set; }

        /// <summary>
        /// Each control's left coordinate.
        /// </summary>
        double[] ControlLefts { get; set; }

        /// <summary>
        /// Each control's width.
        /// </summary>
        double[] ControlWidths { get; set; }

        /// <summary>
        /// Each control's right coordinate.
        /// </summary>
        double[] ControlRights { get; set; }

        /// <summary>
        /// Each control's top coordinate.
        /// </summary>
        double[] ControlTops { get; set; }

        /// <summary>
        /// Each control's height.
        /// </summary>
        double[] ControlHeights { get; set; }

        /// <summary>
        /// Each control's bottom coordinate.
        /// </summary>
        double[] ControlBottoms { get; set; }
    }
}
