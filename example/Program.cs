// The host's part, for trying the wizard without the host simulator: it starts the wizard through
// ElecWizardLauncher as the host does, and prints what the host receives through its three callbacks.
namespace BelneLia.APED.HostExample
{
  using System;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using BelneLia.APED.Controls64;

  /// <summary>Starts the Electrolyte Wizard.</summary>
  public static class Program
  {
    /// <summary>Arguments: the database password, "database.databank" names separated by commas, then the compounds' aliases.</summary>
    [STAThread]
    public static unsafe int Main(string[] args)
    {
      if (args.Length < 3)
      {
        Console.Error.WriteLine("usage: HostExample PASSWORD DATABASE.DATABANK[,DATABASE.DATABANK...] COMPOUND...");
        return 2;
      }
      Delegate compound = Callback("CallBackToHysys", "OnCompound");
      Delegate reaction = Callback("GetRxnDetailsCallback", "OnReaction");
      Delegate henry = Callback("GetHenryComponentListCallback", "OnHenry");
      string[] databanks = args[1].Split(',');
      string[] compounds = new string[args.Length - 2];
      Array.Copy(args, 2, compounds, 0, compounds.Length);

      ElecWizardLauncher launcher = new ElecWizardLauncher();
      launcher.Initialize((char*)Marshal.StringToHGlobalAnsi(args[0]));
      launcher.LaunchElectrolyteWizard((char**)ToAnsiArray(databanks), databanks.Length, (char**)ToAnsiArray(compounds), compounds.Length,
        (char*)Marshal.StringToHGlobalAnsi("ALIAS"), (int*)Marshal.GetFunctionPointerForDelegate(compound),
        (int*)Marshal.GetFunctionPointerForDelegate(reaction), (int*)Marshal.GetFunctionPointerForDelegate(henry));
      // The wizard calls back through the native pointers, so the delegates must live until it closes.
      GC.KeepAlive(compound);
      GC.KeepAlive(reaction);
      GC.KeepAlive(henry);
      return 0;
    }

    /// <summary>
    /// A callback of the wizard's own callback type. A native host hands in plain function pointers; a
    /// pointer made from a managed delegate turns back into that same delegate inside the wizard, so its
    /// type must be the one the wizard casts to.
    /// </summary>
    private static Delegate Callback(string callbackType, string method)
    {
      return Delegate.CreateDelegate(typeof(ElecWizForm).GetNestedType(callbackType, BindingFlags.NonPublic),
        typeof(Program).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static));
    }

    private static unsafe int OnCompound(char* alias)
    {
      Console.WriteLine("compound: " + Marshal.PtrToStringAnsi((IntPtr)alias));
      return 0;
    }

    private static unsafe int OnHenry(char* alias)
    {
      Console.WriteLine("henry: " + Marshal.PtrToStringAnsi((IntPtr)alias));
      return 0;
    }

    private static unsafe int OnReaction(char* type, char* basis, int* count, char** aliases, double* coefficients, double* constants)
    {
      string line = "reaction: " + Marshal.PtrToStringAnsi((IntPtr)type) + " " + Marshal.PtrToStringAnsi((IntPtr)basis) + ":";
      for (int i = 0; i < *count; ++i)
      {
        line += " " + coefficients[i] + " " + Marshal.PtrToStringAnsi((IntPtr)aliases[i]);
      }
      line += "; constants:";
      if (constants == null)
      {
        line += " none";
      }
      else
      {
        // The wizard hands on no count of constants: an equilibrium's and a kinetic reaction's are four.
        for (int i = 0; i < 4; ++i)
        {
          line += " " + constants[i];
        }
      }
      Console.WriteLine(line);
      return 0;
    }

    /// <summary>A native array of ANSI strings; the process frees it when it ends.</summary>
    private static IntPtr ToAnsiArray(string[] strings)
    {
      IntPtr array = Marshal.AllocHGlobal(IntPtr.Size * strings.Length);
      for (int i = 0; i < strings.Length; ++i)
      {
        Marshal.WriteIntPtr(array, i * IntPtr.Size, Marshal.StringToHGlobalAnsi(strings[i]));
      }
      return array;
    }
  }
}
