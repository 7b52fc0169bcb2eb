/*
 * Checks what the wizard hands back to the host when it closes. Each test launches through
 * WizardHost, drives the open form inside the callback, then reads the Compounds, Gases and
 * Reactions lists that WizardHost filled from the three callbacks. The lists are sorted before
 * comparing wherever the test does not fix the order of the calls.
 */
using System.Linq;
using Stingray.Grid;
using Xunit;

namespace BelneLia.APED.Controls64.Tests
{
	public class HandOverTests
	{
		[Fact]
		public void OkHandsTheHostTheNewCompoundsTheGasesAndTheTickedReactions()
		{
			WizardHost host = new WizardHost();
			host.Launch("APED.ELECINORG", "H2O HCL H3N H2S", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECINORG");
				WizardHost.Click(form, "okButton");
			});
			// The given H2O, HCL, H3N and H2S are absent. Only the other species of the ticked
			// reactions come back, including the salts NH4CL and NH4HS.
			Assert.Equal(new[] { "CL-", "H3O+", "HS-", "NH4+", "NH4CL", "NH4HS", "OH-", "S--" }, host.Compounds.Cast<string>().OrderBy(c => c));
			// Here the gases are exactly the three given compounds other than H2O.
			Assert.Equal(new[] { "H2S", "H3N", "HCL" }, host.Gases.Cast<string>().OrderBy(g => g));
			// Each line has OnReaction's format: type, basis, then coefficient and alias pairs,
			// then four constants. The DISS reaction reads "none" because it arrives with a null
			// constants pointer.
			Assert.Equal(new[]
			{
				"DISS MOLAL: -1 HCL -1 H2O 1 H3O+ 1 CL-; none",
				"SALT MOLAL: -1 NH4CL 1 NH4+ 1 CL-; 66.2 -5765 -9.8 0",
				"SALT MOLAL: -1 NH4HS 1 NH4+ 1 HS-; 35.1 -2870 0 0",
				"STOIC MOLAL: -1 H2S -1 H2O 1 HS- 1 H3O+; 214.582 -12995.4 0 0",
				"STOIC MOLAL: -1 H3N -1 H2O 1 NH4+ 1 OH-; -1.257 -3335.7 1.497 -0.0370566",
				"STOIC MOLAL: -1 HS- -1 H2O 1 S-- 1 H3O+; -32 0 0 0",
				"WATER MOLAL: -2 H2O 1 H3O+ 1 OH-; 132.899 -13445.9 -22.4773 0",
			}, host.Reactions.Cast<string>().OrderBy(r => r));
		}

		[Fact]
		public void CancelHandsTheHostNothing()
		{
			// As an earlier OK leaves it.
			GlobalControl.bElecWizardData = true;
			// The flag is set before launching, so the test also covers a Cancel that follows an
			// earlier OK.
			WizardHost host = new WizardHost();
			host.Launch("APED.ELECINORG", "H2O HCL H3N H2S", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECINORG");
				WizardHost.Click(form, "cancelButton");
			});
			Assert.Empty(host.Compounds);
			Assert.Empty(host.Gases);
			Assert.Empty(host.Reactions);
		}

		[Fact]
		public void UnselectAllSelectAllAndOneTickedRowDecideWhatReachesTheHost()
		{
			string[] unselected = null, selected = null;
			WizardHost host = new WizardHost();
			host.Launch("APED.ELECPURE", "H2O NACL CO2", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECPURE");
				WizardHost.Click(form, "button_unselectall");
				unselected = WizardHost.Column(form, 1);
				WizardHost.Click(form, "button_selectall");
				selected = WizardHost.Column(form, 1);
				WizardHost.Click(form, "button_unselectall");
				// Column's array starts at index 0 but grid data rows start at 1, so the salt
				// equation's index plus one is its grid row.
				uint row = (uint)System.Array.IndexOf(WizardHost.Column(form, 2), "NACL(S)  <---->  NA+  +  CL-") + 1;
				// Writing "1" into column 1 ticks that single row after the unselect all.
				WizardHost.Find<GridControl>(form, "gridControl1")[row, 1].Style.Value = "1";
				WizardHost.Click(form, "okButton");
			});
			Assert.Equal(5, unselected.Length);
			Assert.All(unselected, tick => Assert.NotEqual("1", tick));
			Assert.All(selected, tick => Assert.Equal("1", tick));
			// Only the one ticked reaction and its ions NA+ and CL- reach the host. No gas is
			// reported even though CO2 was given.
			Assert.Equal(new[] { "SALT MOLAL: -1 NACL 1 NA+ 1 CL-; -814.9 23800 132.4 -0.41" }, host.Reactions.Cast<string>());
			Assert.Equal(new[] { "NA+", "CL-" }, host.Compounds.Cast<string>());
			Assert.Empty(host.Gases);
		}
	}
}
