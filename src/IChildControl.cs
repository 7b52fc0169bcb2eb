using System.Windows.Forms;

namespace BelneLia.APED.Controls64
{
    /// <summary>
    /// Interface for controls that are resized within a parent control.
    /// </summary>
    public interface IChildControl
    {
        /// <summary>
        /// The child control's name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The child control.
        /// </summary>
        Control Child { get; set; }

        /// <summary>
        /// The child's left coordinate as a fraction of the parent's client width.
        /// </summary>
        double X { get; set; }

        /// <summary>
        /// The child's top coordinate as a fraction of the parent's client height.
        /// </summary>
        double Y { get; set; }

        /// <summary>
        /// The child's width as a fraction of the parent's client width.
        /// </summary>
        double W { get; set; }

        /// <summary>
        /// The child's height as a fraction of the parent's client height.
        /// </summary>
        double H { get; set; }
    }
}
