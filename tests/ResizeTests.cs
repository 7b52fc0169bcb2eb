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
			Assert.InRange(grownGridWidth, gridWidth * 14 / 10, gridWidth * 16 / 10);
			Assert.Equal(first, shrunk);
		}

		[Fact]
		public void ParentControlRecordsEachChildsFractionsOfItsBounds()
		{
			Panel panel = new Panel();
			panel.Size = new Size(400, 200);
			Button button = new Button();
			button.Bounds = new Rectangle(100, 50, 200, 100);
			button.TabIndex = 3;
			panel.Controls.Add(button);
			ParentControl parent = new ParentControl(panel, 1, "panel");
			Assert.Equal(new[] { 0.25, 0.5, 0.25, 0.25, 0.5, 0.25 }, new[] { parent.ControlLefts[0], parent.ControlWidths[0],
				parent.ControlRights[0], parent.ControlTops[0], parent.ControlHeights[0], parent.ControlBottoms[0] });
			Assert.Equal(0, parent.ControlIndexs[3]);
			Assert.Equal(button.Bounds, parent.ControlBounds[3]);
		}
	}
}
