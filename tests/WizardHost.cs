// Plays the host simulator for the tests: starts the wizard through ElecWizardLauncher over the sample
// databases in stubs/aped.config, drives the open wizard from a timer, and records what the three
// native callbacks receive.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Stingray.Grid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneLia.APED.Controls64.Tests
{
	internal unsafe class WizardHost
	{
		public ArrayList Compounds = new ArrayList();
		public ArrayList Gases = new ArrayList();
		public ArrayList Reactions = new ArrayList();

		/// <summary>The argument (0 to 5) of LaunchElectrolyteWizard passed as a null pointer; -1 for none.</summary>
		public int NullArgument = -1;

		/// <summary>Launches the wizard and runs drive on it once it is open; Cancel closes it if drive did not.</summary>
		/// <param name="databanks">"database.databank" names, separated by spaces.</param>
		/// <param name="compounds">Compound aliases, separated by spaces.</param>
		public int Launch(string databanks, string compounds, Action<ElecWizForm> drive)
		{
			ElecWizardLauncher launcher = new ElecWizardLauncher();
			launcher.Initialize((char*)Marshal.StringToHGlobalAnsi("brine"));
			Delegate[] callbacks = new Delegate[] { Callback("CallBackToHysys", "OnCompound"),
				Callback("GetRxnDetailsCallback", "OnReaction"), Callback("GetHenryComponentListCallback", "OnGas") };
			IntPtr[] arguments = new IntPtr[] { AnsiArray(databanks), AnsiArray(compounds), Marshal.StringToHGlobalAnsi("ALIAS"),
				Marshal.GetFunctionPointerForDelegate(callbacks[0]), Marshal.GetFunctionPointerForDelegate(callbacks[1]),
				Marshal.GetFunctionPointerForDelegate(callbacks[2]) };
			if (NullArgument >= 0)
			{
				arguments[NullArgument] = IntPtr.Zero;
			}

			Exception failure = null;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				ElecWizForm form = Application.OpenForms.Count == 0 ? null : Application.OpenForms[0] as ElecWizForm;
				if (form == null || !form.Visible)
				{
					return;
				}
				timer.Stop();
				try
				{
					drive(form);
				}
				catch (Exception e)
				{
					failure = e;
				}
				if (form.Visible)
				{
					Click(form, "cancelButton");
				}
			};
			timer.Start();
			int result;
			try
			{
				result = launcher.LaunchElectrolyteWizard((char**)arguments[0], databanks.Split(' ').Length, (char**)arguments[1],
					compounds.Split(' ').Length, (char*)arguments[2], (int*)arguments[3], (int*)arguments[4], (int*)arguments[5]);
			}
			finally
			{
				// Stopped also when the launch throws, so that this timer cannot drive a later test's wizard.
				timer.Dispose();
			}
			GC.KeepAlive(callbacks);
			if (failure != null)
			{
				throw new Exception("Driving the wizard failed: " + failure.Message, failure);
			}
			return result;
		}

		/// <summary>
		/// A callback of the wizard's own type: a pointer made from a managed delegate turns back into that
		/// delegate inside the wizard, so it must be of the type that the wizard casts to.
		/// </summary>
		private Delegate Callback(string callbackType, string method)
		{
			return Delegate.CreateDelegate(typeof(ElecWizForm).GetNestedType(callbackType, BindingFlags.NonPublic), this,
				typeof(WizardHost).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance));
		}

		private static IntPtr AnsiArray(string words)
		{
			string[] strings = words.Split(' ');
			IntPtr array = Marshal.AllocHGlobal(IntPtr.Size * strings.Length);
			for (int i = 0; i < strings.Length; ++i)
			{
				Marshal.WriteIntPtr(array, i * IntPtr.Size, Marshal.StringToHGlobalAnsi(strings[i]));
			}
			return array;
		}

		private int OnCompound(char* alias)
		{
			Compounds.Add(Marshal.PtrToStringAnsi((IntPtr)alias));
			return 0;
		}

		private int OnGas(char* alias)
		{
			Gases.Add(Marshal.PtrToStringAnsi((IntPtr)alias));
			return 0;
		}

		/// <summary>Records "TYPE BASIS: COEF ALIAS ...; CONSTANTS" with four constants, or "none" for a null pointer.</summary>
		private int OnReaction(char* type, char* basis, int* count, char** aliases, double* coefficients, double* constants)
		{
			string line = Marshal.PtrToStringAnsi((IntPtr)type) + " " + Marshal.PtrToStringAnsi((IntPtr)basis) + ":";
			for (int i = 0; i < *count; ++i)
			{
				line += " " + coefficients[i].ToString(CultureInfo.InvariantCulture) + " " + Marshal.PtrToStringAnsi((IntPtr)aliases[i]);
			}
			line += ";";
			for (int i = 0; i < 4 && constants != null; ++i)
			{
				line += " " + constants[i].ToString(CultureInfo.InvariantCulture);
			}
			Reactions.Add(constants == null ? line + " none" : line);
			return 0;
		}

		internal static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		internal static void Click(Control root, string name)
		{
			Find<Button>(root, name).PerformClick();
		}

		/// <summary>Selects the databank and clicks Get Reactions.</summary>
		internal static void GetReactions(Control root, string databank)
		{
			Find<ListBox>(root, "listBoxDatabanks").SelectedItem = databank;
			Click(root, "buttonElecWizard");
		}

		/// <summary>The grid's column (1 tick, 2 equation, 3 type, 4 basis, 5 constants) of every data row.</summary>
		internal static string[] Column(Control root, uint col)
		{
			GridControl grid = Find<GridControl>(root, "gridControl1");
			string[] values = new string[grid.RowCount];
			for (uint row = 1; row <= grid.RowCount; ++row)
			{
				values[row - 1] = grid[row, col].Style.Value;
			}
			return values;
		}
	}
}
