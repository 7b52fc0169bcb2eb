/*
 * Checks what the wizard shows right after launch and how it treats its pointer arguments. Each
 * test calls Launch with space-separated databank and compound lists and reads the two list boxes
 * while the form is open. Items turns a list box's entries into strings for comparison.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BelneLia.APED.Controls64.Tests
{
	public class LauncherTests
	{
		private static string[] Items(Control root, string listBox)
		{
			return WizardHost.Find<ListBox>(root, listBox).Items.Cast<object>().Select(item => item.ToString()).ToArray();
		}

		[Fact]
		public void LaunchListsAllAndTheGivenCompoundsAndTheNamedDatabanks()
		{
			string[] compounds = null, databanks = null;
			int result = new WizardHost().Launch("APED.ELECPURE USERDB.USERRXN", "H2O NACL CO2 KCL", form =>
			{
				compounds = Items(form, "listBoxCompounds");
				databanks = Items(form, "listBoxDatabanks");
			});
			Assert.Equal(0, result);
			// The compound list opens with an "All" entry. The given compounds follow in no fixed
			// order, hence the sort after skipping it.
			Assert.Equal("All", compounds[0]);
			Assert.Equal(new[] { "CO2", "H2O", "KCL", "NACL" }, compounds.Skip(1).OrderBy(c => c));
			Assert.Equal(new[] { "APED.ELECPURE", "USERDB.USERRXN" }, databanks.OrderBy(d => d));
		}

		[Fact]
		public void LaunchMatchesDatabanksIgnoringCaseAndSkipsUnknownOnesEmptyDatabasesAndRepeatedCompounds()
		{
			string[] compounds = null, databanks = null;
			// Of these five names only the lower-case APED.elecpure survives, shown in upper case.
			// The repeated H2O is listed once.
			new WizardHost().Launch("APED.elecpure APED NOSUCH.BANK APED.NOSUCH PROPS.ELECPURE", "H2O NACL H2O KCL", form =>
			{
				compounds = Items(form, "listBoxCompounds");
				databanks = Items(form, "listBoxDatabanks");
			});
			Assert.Equal(new[] { "APED.ELECPURE" }, databanks);
			// KCL is only in the other database, whose databanks were not named.
			Assert.Equal(new[] { "H2O", "NACL" }, compounds.Skip(1).OrderBy(c => c));
		}

		[Fact]
		public void ANullPointerArgumentReturnsZeroAndOpensNothing()
		{
			// Each pass nulls one of the six pointers in turn: databanks, compounds, the alias
			// string and the three callbacks. Launch must return 0 without the form ever opening.
			for (int argument = 0; argument < 6; ++argument)
			{
				WizardHost host = new WizardHost();
				host.NullArgument = argument;
				bool opened = false;
				Assert.Equal(0, host.Launch("APED.ELECPURE", "H2O", form => opened = true));
				Assert.False(opened);
			}
		}
	}
}
