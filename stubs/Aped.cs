// STAND-IN: a small working replacement for the APED property database layer, which no registry
// serves. It holds only the members that the Electrolyte Wizard calls, and reads its databases,
// databanks, compounds and reactions from a plain text configuration file (see aped.config).
namespace BelneLia.APED
{
  using System;
  using System.Collections;

  /// <summary>An identifier type of the compounds, such as ALIAS or NAME.</summary>
  public interface IIdentifier
  {
  }

  /// <summary>A database of the APED session.</summary>
  public interface IDatabase
  {
    /// <summary>The database's alias.</summary>
    string Alias { get; }

    /// <summary>Hands back the databanks of the database.</summary>
    void EnumerateDatabanks(ref IDatabankCollection databanks);
  }

  /// <summary>The databanks of a database.</summary>
  public interface IDatabankCollection
  {
    /// <summary>The number of databanks.</summary>
    int Count { get; }

    /// <summary>The databank at the index.</summary>
    IDatabank this[int index] { get; }
  }

  /// <summary>A databank of a database.</summary>
  public interface IDatabank
  {
    /// <summary>The databank's name.</summary>
    string Name { get; }

    /// <summary>The database holding the databank.</summary>
    IDatabase Database { get; }
  }

  /// <summary>A database that holds compounds.</summary>
  public interface ISupportsCompounds
  {
    /// <summary>The compound manager.</summary>
    ICompoundManager CompoundManager { get; }
  }

  /// <summary>A database that holds reactions.</summary>
  public interface ISupportsReactions
  {
    /// <summary>The reaction manager.</summary>
    IReactionManager ReactionManager { get; }
  }

  /// <summary>A database that holds property definitions.</summary>
  public interface ISupportsProperties
  {
    /// <summary>The property manager.</summary>
    IPropertyManager PropertyManager { get; }
  }

  /// <summary>A database that holds property values.</summary>
  public interface ISupportsPropertyValues
  {
    /// <summary>The property value manager.</summary>
    IPropertyValueManager PropertyValueManager { get; }
  }

  /// <summary>Manages the property definitions of a database.</summary>
  public interface IPropertyManager
  {
    /// <summary>The database managed.</summary>
    IDatabase Database { get; }
  }

  /// <summary>Manages the property values of a database.</summary>
  public interface IPropertyValueManager
  {
    /// <summary>The database managed.</summary>
    IDatabase Database { get; }
  }

  /// <summary>Manages the compounds of a database.</summary>
  public interface ICompoundManager
  {
    /// <summary>The database managed.</summary>
    IDatabase Database { get; }

    /// <summary>Hands back the identifier of the given type, or null when there is no such type.</summary>
    void GetIdentifier(string identifierType, ref IIdentifier identifier);

    /// <summary>
    /// Finds the compounds whose alias is one of the keys of identifierToIdent. cidTable is replaced by a
    /// table from compound index to IEngineCompound, identTable by one from ident number to compound index.
    /// </summary>
    void OptimizedFind(Hashtable identifierToIdent, string databaseAlias, ref Hashtable cidTable, ref Hashtable identTable, int createFlag, int errorFlag);
  }

  /// <summary>A compound as the database engine holds it.</summary>
  public interface IEngineCompound
  {
    /// <summary>The compound's index in its database.</summary>
    int CompoundIndex { get; }

    /// <summary>The compound's name.</summary>
    string CompoundName { get; }

    /// <summary>The compound's alias.</summary>
    string CompoundAlias { get; }
  }

  /// <summary>Manages the reactions of a database.</summary>
  public interface IReactionManager
  {
    /// <summary>The database managed.</summary>
    IDatabase Database { get; }

    /// <summary>
    /// Hands back the reactions of the named databanks that have at least one species among the
    /// compounds, given by the identifier key ("ALIAS"); an empty collection when there are none.
    /// </summary>
    void GetCompoundsReactions(ArrayList compounds, string key, ArrayList databankNames, ref ICollection reactions);
  }

  /// <summary>A reaction.</summary>
  public interface IReaction
  {
    /// <summary>The reaction's name.</summary>
    string Name { get; }

    /// <summary>The reaction's type, such as SALT, DISS, WATER, ICE, KINETIC or STOIC.</summary>
    string Type { get; }
  }

  /// <summary>A compound of a working compound list.</summary>
  public interface ICompound
  {
    /// <summary>The compound's index.</summary>
    int Id { get; }

    /// <summary>The compound's name.</summary>
    string Compound1Name { get; }

    /// <summary>The compound's alias.</summary>
    string Compound2Name { get; }
  }

  /// <summary>The kind of a compound.</summary>
  public enum CompoundType
  {
    /// <summary>A pure compound.</summary>
    Pure
  }

  /// <summary>The kind of a compound interaction.</summary>
  public enum InteractionType
  {
    /// <summary>No interaction.</summary>
    None
  }

  /// <summary>A compound of a working compound list.</summary>
  public class CompoundObject : ICompound
  {
    /// <summary>The compound's index.</summary>
    private int myId;

    /// <summary>The compound's name.</summary>
    private string myCompound1Name;

    /// <summary>The compound's alias.</summary>
    private string myCompound2Name;

    /// <summary>Initializes a new instance of the <see cref="CompoundObject"/> class.</summary>
    /// <remarks>The formula, the CAS number, the identifier, the types and the flag are not kept by the stand-in.</remarks>
    public CompoundObject(int id, string compound1Name, string compound2Name, string formula, string casNumber,
      IIdentifier identifier, CompoundType compoundType, InteractionType interactionType, bool isNew)
    {
      this.myId = id;
      this.myCompound1Name = compound1Name;
      this.myCompound2Name = compound2Name;
    }

    /// <summary>The compound's index.</summary>
    public int Id
    {
      get { return this.myId; }
    }

    /// <summary>The compound's name.</summary>
    public string Compound1Name
    {
      get { return this.myCompound1Name; }
    }

    /// <summary>The compound's alias.</summary>
    public string Compound2Name
    {
      get { return this.myCompound2Name; }
    }
  }

  /// <summary>A reaction with its species, their coefficients and its constants.</summary>
  public class ReactionObject : IReaction
  {
    private string myDatabank;
    private int myId;
    private string myName;
    private string myType;
    private string myBasis;
    private ArrayList mySynonyms;
    private ArrayList myCoefficients;
    private ArrayList myExponents;
    private ArrayList myEqConsts;
    private string myPhase;
    private string myEquationType;
    private ArrayList mySymmetricEqConsts;
    private string mySymmetricEqConstBasis;

    /// <summary>Initializes a new instance of the <see cref="ReactionObject"/> class.</summary>
    /// <param name="synonyms">The species' aliases.</param>
    /// <param name="coefficients">Boxed doubles, negative for a reactant.</param>
    /// <param name="eqConsts">Boxed doubles: ln(Keq) = A + B/T + C lnT + D T, or the kinetic k, n, E and To.</param>
    public ReactionObject(string databank, int id, string name, string type, string basis, ArrayList synonyms,
      ArrayList coefficients, ArrayList exponents, ArrayList eqConsts, string phase, string equationType,
      ArrayList symmetricEqConsts, string symmetricEqConstBasis)
    {
      this.myDatabank = databank;
      this.myId = id;
      this.myName = name;
      this.myType = type;
      this.myBasis = basis;
      this.mySynonyms = synonyms;
      this.myCoefficients = coefficients;
      this.myExponents = exponents;
      this.myEqConsts = eqConsts;
      this.myPhase = phase;
      this.myEquationType = equationType;
      this.mySymmetricEqConsts = symmetricEqConsts;
      this.mySymmetricEqConstBasis = symmetricEqConstBasis;
    }

    /// <summary>The name of the databank holding the reaction.</summary>
    public string Databank { get { return this.myDatabank; } }

    /// <summary>The reaction's index in its database.</summary>
    public int Id { get { return this.myId; } }

    /// <summary>The reaction's name.</summary>
    public string Name { get { return this.myName; } }

    /// <summary>The reaction's type.</summary>
    public string Type { get { return this.myType; } }

    /// <summary>The basis of the constants.</summary>
    public string Basis { get { return this.myBasis; } }

    /// <summary>The species' aliases.</summary>
    public ArrayList Synonyms { get { return this.mySynonyms; } }

    /// <summary>The species' coefficients, negative for a reactant.</summary>
    public ArrayList Coefficients { get { return this.myCoefficients; } }

    /// <summary>The species' exponents.</summary>
    public ArrayList Exponents { get { return this.myExponents; } }

    /// <summary>The reaction's constants.</summary>
    public ArrayList EqConsts { get { return this.myEqConsts; } }

    /// <summary>The reaction's phase.</summary>
    public string Phase { get { return this.myPhase; } }

    /// <summary>The form of the reaction's equation.</summary>
    public string EquationType { get { return this.myEquationType; } }

    /// <summary>The symmetric constants.</summary>
    public ArrayList SymmetricEqConsts { get { return this.mySymmetricEqConsts; } }

    /// <summary>The basis of the symmetric constants.</summary>
    public string SymmetricEqConstBasis { get { return this.mySymmetricEqConstBasis; } }
  }

  /// <summary>An identifier type.</summary>
  internal class Identifier : IIdentifier
  {
  }

  /// <summary>A compound read from the configuration file.</summary>
  internal class EngineCompound : IEngineCompound
  {
    internal int myIndex;
    internal string myName;
    internal string myAlias;

    public int CompoundIndex { get { return this.myIndex; } }
    public string CompoundName { get { return this.myName; } }
    public string CompoundAlias { get { return this.myAlias; } }
  }

  /// <summary>A databank read from the configuration file, with its reactions.</summary>
  internal class Databank : IDatabank
  {
    internal string myName;
    internal DatabaseObject myDatabase;
    internal ArrayList myReactions = new ArrayList();

    public string Name { get { return this.myName; } }
    public IDatabase Database { get { return this.myDatabase; } }
  }

  /// <summary>The databanks of a database.</summary>
  internal class DatabankCollection : IDatabankCollection
  {
    internal ArrayList myDatabanks;

    public int Count { get { return this.myDatabanks.Count; } }
    public IDatabank this[int index] { get { return (IDatabank)this.myDatabanks[index]; } }
  }

  /// <summary>A database read from the configuration file; it is its own compound and reaction manager.</summary>
  internal class DatabaseObject : IDatabase, ISupportsCompounds, ISupportsReactions, ICompoundManager, IReactionManager
  {
    internal string myAlias;
    internal ArrayList myDatabanks = new ArrayList();
    internal ArrayList myCompounds = new ArrayList();

    public string Alias { get { return this.myAlias; } }
    public IDatabase Database { get { return this; } }
    public ICompoundManager CompoundManager { get { return this; } }
    public IReactionManager ReactionManager { get { return this; } }

    public void EnumerateDatabanks(ref IDatabankCollection databanks)
    {
      DatabankCollection collection = new DatabankCollection();
      collection.myDatabanks = this.myDatabanks;
      // A database with no databanks hands back no collection.
      databanks = this.myDatabanks.Count == 0 ? null : collection;
    }

    public void GetIdentifier(string identifierType, ref IIdentifier identifier)
    {
      identifier = identifierType == "ALIAS" || identifierType == "NAME" ? new Identifier() : null;
    }

    /// <remarks>The stand-in searches its own database and creates no compounds, so the alias and both flags are not read.</remarks>
    public void OptimizedFind(Hashtable identifierToIdent, string databaseAlias, ref Hashtable cidTable, ref Hashtable identTable, int createFlag, int errorFlag)
    {
      cidTable = new Hashtable();
      identTable = new Hashtable();
      foreach (DictionaryEntry entry in identifierToIdent)
      {
        foreach (EngineCompound compound in this.myCompounds)
        {
          if (String.Compare(compound.myAlias, (string)entry.Key, true) == 0)
          {
            cidTable[compound.myIndex] = compound;
            identTable[entry.Value] = compound.myIndex;
          }
        }
      }
    }

    public void GetCompoundsReactions(ArrayList compounds, string key, ArrayList databankNames, ref ICollection reactions)
    {
      if (key != "ALIAS")
      {
        throw new ArgumentException("The stand-in finds reactions by ALIAS only, not by " + key);
      }
      ArrayList found = new ArrayList();
      foreach (Databank databank in this.myDatabanks)
      {
        if (!databankNames.Contains(databank.myName))
        {
          continue;
        }
        foreach (ReactionObject reaction in databank.myReactions)
        {
          foreach (string species in reaction.Synonyms)
          {
            if (compounds.Contains(species))
            {
              found.Add(reaction);
              break;
            }
          }
        }
      }
      reactions = found;
    }
  }
}

namespace BelneLia.Data
{
  using System;
  using System.Collections;
  using System.Globalization;
  using System.IO;
  using BelneLia.APED;

  /// <summary>The databases of the APED session, read from a configuration file.</summary>
  /// <remarks>
  /// A line of the file is one of
  ///   database ALIAS PASSWORD
  ///   databank NAME                                (of the last database)
  ///   compound INDEX ALIAS NAME                    (of the last database; the name may hold spaces)
  ///   reaction NAME TYPE BASIS ALIAS=COEF ... [: CONST ...]   (of the last databank)
  /// Blank lines and lines starting with # are skipped.
  /// </remarks>
  public class DatabaseCollection
  {
    /// <summary>The databases in the order of the file.</summary>
    private ArrayList myDatabases = new ArrayList();

    /// <summary>Opens every database listed in the file with the password.</summary>
    /// <param name="file">The configuration file; null for aped.config in the program's folder.</param>
    /// <param name="password">The password; a database whose own password differs is refused.</param>
    public void InitializeFromConfigurationFile(string file, string password)
    {
      if (file == null)
      {
        file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "aped.config");
      }
      DatabaseObject database = null;
      Databank databank = null;
      foreach (string line in File.ReadAllLines(file))
      {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
          continue;
        }
        switch (words[0])
        {
          case "database":
            if (words[2] != password)
            {
              throw new UnauthorizedAccessException("The password does not open database " + words[1]);
            }
            database = new DatabaseObject();
            database.myAlias = words[1];
            this.myDatabases.Add(database);
            break;
          case "databank":
            databank = new Databank();
            databank.myName = words[1];
            databank.myDatabase = database;
            database.myDatabanks.Add(databank);
            break;
          case "compound":
            EngineCompound compound = new EngineCompound();
            compound.myIndex = Int32.Parse(words[1], CultureInfo.InvariantCulture);
            compound.myAlias = words[2];
            compound.myName = String.Join(" ", words, 3, words.Length - 3);
            database.myCompounds.Add(compound);
            break;
          case "reaction":
            ArrayList synonyms = new ArrayList();
            ArrayList coefficients = new ArrayList();
            ArrayList eqConsts = new ArrayList();
            bool constants = false;
            for (int i = 4; i < words.Length; ++i)
            {
              if (words[i] == ":")
              {
                constants = true;
              }
              else if (constants)
              {
                eqConsts.Add(Double.Parse(words[i], CultureInfo.InvariantCulture));
              }
              else
              {
                int equals = words[i].LastIndexOf('=');
                synonyms.Add(words[i].Substring(0, equals));
                coefficients.Add(Double.Parse(words[i].Substring(equals + 1), CultureInfo.InvariantCulture));
              }
            }
            databank.myReactions.Add(new ReactionObject(databank.myName, databank.myReactions.Count + 1, words[1], words[2], words[3],
              synonyms, coefficients, null, eqConsts, null, null, null, null));
            break;
          default:
            throw new FormatException("Unknown line in " + file + ": " + line);
        }
      }
    }

    /// <summary>The number of databases.</summary>
    public int Count
    {
      get { return this.myDatabases.Count; }
    }

    /// <summary>The database at the index.</summary>
    public IDatabase this[int index]
    {
      get { return (IDatabase)this.myDatabases[index]; }
    }

    /// <summary>The database of the alias, or null when there is none.</summary>
    public IDatabase this[string alias]
    {
      get
      {
        foreach (DatabaseObject database in this.myDatabases)
        {
          if (database.myAlias == alias)
          {
            return database;
          }
        }
        return null;
      }
    }
  }
}
