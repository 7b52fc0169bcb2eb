/*
 * Checks how the reactions tab turns database reactions into grid rows. It covers which reactions
 * Get Reactions finds for the chosen compounds and databank, and how the water, salt and ice boxes
 * and the hydrogen-ion choice add, hide or rewrite rows. It also covers how equation and ln(Keq)
 * texts are written. Equations sorts column 2 ordinally so that row order does not matter. Cell
 * finds another column's value in the row whose equation matches.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BelneLia.APED.Controls64.Tests
{
	public class ReactionsTests
	{
		/// <summary>
		/// These strings copy the grid's spacing: two spaces around the arrow and around product
		/// plus signs, one around reactant plus signs.
		/// </summary>
		private const string Chain = "HCO3- + H2O  <---->  CO3--  +  H3O+";
		private const string CarbonDioxide = "CO2 + 2 H2O  <---->  HCO3-  +  H3O+";
		private const string Kinetic = "CO2 + OH-  ---->  HCO3-";
		private const string Salt = "NACL(S)  <---->  NA+  +  CL-";
		private const string Water = "2 H2O  <---->  H3O+  +  OH-";

		private static string[] Equations(Control root)
		{
			return WizardHost.Column(root, 2).OrderBy(e => e, StringComparer.Ordinal).ToArray();
		}

		private static string[] Sorted(params string[] equations)
		{
			return equations.OrderBy(e => e, StringComparer.Ordinal).ToArray();
		}

		/// <summary>The grid's column for the row showing the equation.</summary>
		private static string Cell(Control root, string equation, uint col)
		{
			// An equation missing from the grid gives index -1, so the array access throws and the
			// test fails.
			return WizardHost.Column(root, col)[Array.IndexOf(WizardHost.Column(root, 2), equation)];
		}

		[Fact]
		public void GetReactionsFollowsAChainToItsSecondStepAndLetsWaterInWithBothIons()
		{
			string[] equations = null, ticks = null;
			string title = null;
			new WizardHost().Launch("APED.ELECPURE", "H2O NACL CO2", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECPURE");
				equations = Equations(form);
				ticks = WizardHost.Column(form, 1);
				title = WizardHost.Find<GroupBox>(form, "groupBox2").Text;
			});
			// The NaOH dissociation is left out (NaOH is not the user's), and so is the hidden ice reaction.
			Assert.Equal(Sorted(Chain, CarbonDioxide, Kinetic, Salt, Water), equations);
			// After Get Reactions every row starts ticked, and the group box title counts the
			// rows.
			Assert.All(ticks, tick => Assert.Equal("1", tick));
			Assert.Equal("Select Reactions (5)", title);
		}

		[Fact]
		public void GetReactionsSearchesTheSelectedCompoundsAndHoldsWaterBackUntilItsBoxIsTicked()
		{
			string[] before = null, after = null;
			new WizardHost().Launch("APED.ELECPURE", "H2O NACL CO2", form =>
			{
				ListBox compounds = WizardHost.Find<ListBox>(form, "listBoxCompounds");
				// Selecting only NACL narrows the search to it. Ticking the water box then adds
				// the water row at once, without a second Get Reactions click.
				compounds.ClearSelected();
				compounds.SelectedItem = "NACL";
				WizardHost.GetReactions(form, "APED.ELECPURE");
				before = Equations(form);
				WizardHost.Find<CheckBox>(form, "checkBox_waterdissociation").Checked = true;
				after = Equations(form);
			});
			Assert.Equal(new[] { Salt }, before);
			Assert.Equal(Sorted(Salt, Water), after);
		}

		[Fact]
		public void GetReactionsTakesADissociationWithTheUsersOwnReactantsAndShowsNoConstants()
		{
			string[] equations = null;
			string constants = "";
			new WizardHost().Launch("APED.ELECINORG", "H2O HCL", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECINORG");
				equations = Equations(form);
				// Column 5 of the single row stays null, which matches the "none" constants the
				// host receives for a DISS reaction.
				constants = WizardHost.Column(form, 5)[0];
			});
			Assert.Equal(new[] { "HCL + H2O  ---->  H3O+  +  CL-" }, equations);
			Assert.Null(constants);
		}

		[Fact]
		public void TheGridShowsTypeBasisAndTheSignedConstantsOfEachReaction()
		{
			string[] chain = null, carbonDioxide = null;
			string kinetic = null;
			new WizardHost().Launch("APED.ELECPURE", "H2O NACL CO2", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECPURE");
				chain = new[] { Cell(form, Chain, 3), Cell(form, Chain, 4), Cell(form, Chain, 5) };
				carbonDioxide = new[] { Cell(form, CarbonDioxide, 3), Cell(form, CarbonDioxide, 5) };
				kinetic = Cell(form, Kinetic, 5);
			});
			// Constants are read as A + B/T + C lnT + D T, with each sign folded into the
			// operator. For example, the constants -814.9, 23800, 132.4 and -0.41 give "-814.9  +
			// 23800/T   +  132.4lnT   -  0.41T", where only the first term keeps its own sign.
			Assert.Equal(new[] { "STOIC", "MOLAL", "ln(Keq) = 216.049  -  12431.7/T   -  35.4819lnT   +  0.0025T  " }, chain);
			// A zero term is left out.
			Assert.Equal(new[] { "STOIC", "ln(Keq) = 231.465  -  12092.1/T   -  36.7816lnT " }, carbonDioxide);
			// k goes through double.ToString, so the expected text is built the same way instead
			// of from a fixed literal that depends on culture.
			Assert.Equal("r = k(T/To)^n * e^{(-E/R)(1/T - 1/To)} where k = " + 4.32e13.ToString() + " n = 0 E = 55433 To = 298.15", kinetic);
		}

		[Fact]
		public void TheSaltAndIceBoxesHideTheirRowsAndTheTitleCountsTheRest()
		{
			ArrayList seen = new ArrayList();
			new WizardHost().Launch("APED.ELECPURE", "H2O NACL CO2", form =>
			{
				WizardHost.GetReactions(form, "APED.ELECPURE");
				// Unticking salt drops the salt row and the title falls to 4. Ticking ice adds the
				// H2O(S) row and brings it back to 5, both without clicking Get Reactions again.
				WizardHost.Find<CheckBox>(form, "checkBox_saltformation").Checked = false;
				seen.Add(Equations(form));
				seen.Add(WizardHost.Find<GroupBox>(form, "groupBox2").Text);
				WizardHost.Find<CheckBox>(form, "checkBox_iceformation").Checked = true;
				seen.Add(Equations(form));
				seen.Add(WizardHost.Find<GroupBox>(form, "groupBox2").Text);
			});
			Assert.Equal(Sorted(Chain, CarbonDioxide, Kinetic, Water), seen[0]);
			Assert.Equal("Select Reactions (4)", seen[1]);
			Assert.Equal(Sorted(Chain, CarbonDioxide, Kinetic, Water, "H2O(S)  <---->  H2O"), seen[2]);
			Assert.Equal("Select Reactions (5)", seen[3]);
		}

		[Fact]
		public void HydrogenIonTypeHPlusRewritesTheH3OReactionsAndH3ORestoresThem()
		{
			ArrayList seen = new ArrayList();
			WizardHost host = new WizardHost();
			host.Launch("APED.ELECPURE", "H2O NACL CO2", form =>
			{
				RadioButton h = WizardHost.Find<RadioButton>(form, "hRadioButton");
				// With H+ chosen, each H3O+ reaction is written with H+ and one fewer H2O among
				// the reactants. For example, "2 H2O" becomes "H2O", and the chain loses its H2O
				// entirely. Switching back restores the H3O+ forms. Choosing H+ again before OK
				// makes the host receive "-1 H2O 1 H+ 1 OH-".
				h.Checked = true;
				WizardHost.GetReactions(form, "APED.ELECPURE");
				seen.Add(Equations(form));
				WizardHost.Find<RadioButton>(form, "h3oRadioButton").Checked = true;
				seen.Add(Equations(form));
				h.Checked = true;
				WizardHost.Click(form, "okButton");
			});
			Assert.Equal(Sorted("HCO3-  <---->  CO3--  +  H+", "CO2 + H2O  <---->  HCO3-  +  H+", Kinetic, Salt, "H2O  <---->  H+  +  OH-"), seen[0]);
			Assert.Equal(Sorted(Chain, CarbonDioxide, Kinetic, Salt, Water), seen[1]);
			Assert.Contains("WATER MOLAL: -1 H2O 1 H+ 1 OH-; 132.899 -13445.9 -22.4773 0", host.Reactions.Cast<string>());
		}

		[Fact]
		public void ChoosingADatabankOfTheOtherDatabaseSwitchesToItsReactions()
		{
			string[] user = null, aped = null;
			new WizardHost().Launch("APED.ELECPURE USERDB.USERRXN", "H2O NACL KCL", form =>
			{
				// The user databank shows its own constants: a lone 3.5 with no T terms. Switching
				// to APED leaves only the salt row, so the rows are replaced rather than appended.
				WizardHost.GetReactions(form, "USERDB.USERRXN");
				user = Equations(form).Concat(new[] { Cell(form, Salt, 5) }).ToArray();
				WizardHost.GetReactions(form, "APED.ELECPURE");
				aped = Equations(form).Concat(new[] { Cell(form, Salt, 5) }).ToArray();
			});
			Assert.Equal(new[] { "KCL(S)  <---->  K+  +  CL-", Salt, "ln(Keq) = 3.5" }, user);
			Assert.Equal(new[] { Salt, "ln(Keq) = -814.9  +  23800/T   +  132.4lnT   -  0.41T  " }, aped);
		}

		[Theory]
		[InlineData("SALT", "KCL -1 H2O -2 K+ 1 CL- 1", "KCL(S) + 2 H2O  <---->  K+  +  CL-")]
		[InlineData("ICE", "H2O(S) -1 H2O 1", "H2O(S)  <---->  H2O")]
		[InlineData("KINETIC", "A -1 B -2 C 3", "A + 2 B  ---->  3 C")]
		[InlineData("DISS", "A -1 B 0 C 1 D 2", "A  ---->  C  +  2 D")]
		public void GetReactionEquationMarksSaltSolidsAndChoosesTheArrowByType(string type, string species, string equation)
		{
			// Words alternate alias and coefficient. Negative coefficients become reactants,
			// positive ones products, and zero ones are dropped. A coefficient of magnitude 1 is
			// not written, so -2 gives "2 H2O" and 3 gives "3 C". SALT marks its first reactant
			// "(S)". SALT and ICE use "<---->", while KINETIC and DISS use "---->".
			string[] words = species.Split(' ');
			ArrayList synonyms = new ArrayList(), coefficients = new ArrayList();
			for (int i = 0; i < words.Length; i += 2)
			{
				synonyms.Add(words[i]);
				coefficients.Add(double.Parse(words[i + 1]));
			}
			// The reaction is built directly, with no databank, and only the type, synonyms and
			// coefficients are varied across the cases.
			ReactionObject reaction = new ReactionObject("BANK", 1, "R", type, "MOLAL", synonyms, coefficients, null, new ArrayList(), null, null, null, null);
			Assert.Equal(equation, new ElecWizReactionsTabCtl().GetReactionEquation(reaction));
		}
	}
}
