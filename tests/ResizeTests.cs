/*
 * Checks how the wizard form resizes. The test grows the form by half, reads the tab control's
 * bounds and the grid's width, then asks for 100 by 100 and reads the size the form keeps.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BelneLia.APED.Controls64.Tests
{
	public class ResizeTests
	{
		[Fact]
		public void TheFormScalesItsControlsAndWontShrinkBelowItsFirstSize()
		{
			Size first = Size.Empty, shrunk = Size.Empty, client = Size.Empty;
			Rectangle tab = Rectangle.Empty;
			int gridWidth = 0, grownGridWidth = 0;
			new WizardHost().Launch("APED.ELECPURE", "H2O", form =>
			{
				first = form.Size;
				gridWidth = WizardHost.Find<Control>(form, "gridControl1").Width;
				// Integer arithmetic: a width of 551 becomes 826.
				form.Size = new Size(first.Width * 3 / 2, first.Height * 3 / 2);
				client = form.ClientSize;
				tab = WizardHost.Find<Control>(form, "elecWizReactionsTabCtl1").Bounds;
				grownGridWidth = WizardHost.Find<Control>(form, "gridControl1").Width;
				form.Size = new Size(100, 100);
				shrunk = form.Size;
			});
			// The tab control was designed at (8, 4, 523, 527) in a client area of 536 by 542.
			Assert.Equal(new Rectangle((int)(8.0 / 536 * client.Width), (int)(4.0 / 542 * client.Height),
				(int)(523.0 / 536 * client.Width), (int)(527.0 / 542 * client.Height)), tab);
			// A form 1.5 times larger must give a grid between 1.4 and 1.6 times its first width.
			Assert.InRange(grownGridWidth, gridWidth * 14 / 10, gridWidth * 16 / 10);
			// The 100 by 100 request is refused, and the form keeps its first size.
			Assert.Equal(first, shrunk);
		}
	}
}
