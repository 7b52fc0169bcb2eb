namespace BelneLia.APED.Controls64
{
  using System;
  using System.Collections;
  using System.Runtime.InteropServices;
  using BelneLia.Data;
  using System.Windows.Forms;

  /// <summary>Implementation of IElectrolyte Wizard interface</summary>
  [ComVisible(true)]
  public class ElecWizardLauncher : IElectrolyteWizard
  {
    /// <summary>The link to the database collection this binary is running in within the APED session</summary>
    private DatabaseCollection myDatabaseCollection;

    /// <summary>Maintains a mapping between databank collections and the database they belong to</summary>
    private Hashtable db_dbank_HT;

    /// <summary>
    /// Constructor
    /// </summary>
    public ElecWizardLauncher()
    {
    }

    /// <summary>Called by APED right after the constructor is called</summary>
    /// <param name="appPwd">The native password used when initializing the database collection</param>
    unsafe public void Initialize(char* appPwd)
    {
      // convert the char* to a .net string
      string pwd = Marshal.PtrToStringAnsi(new IntPtr(appPwd));

      // establish the link to the database collection object
      this.myDatabaseCollection = new DatabaseCollection();
      // Every database listed in the configuration is opened with the password passed in.
      this.myDatabaseCollection.InitializeFromConfigurationFile(null, pwd);

      // create a hash to keep track of files in their collections to be referenced by procedures in the implementation
      this.db_dbank_HT = new Hashtable();
      // Only databases that report a non-null databank collection get an entry, so a lookup for
      // any other database in this table returns null.
      for (int i=0; i<this.myDatabaseCollection.Count; ++i)
      {
        IDatabase currentDatabase = this.myDatabaseCollection[i];
        IDatabankCollection currentDatabankCollection = null;
        currentDatabase.EnumerateDatabanks(ref currentDatabankCollection);
        if (currentDatabankCollection != null)
        {
          this.db_dbank_HT.Add(currentDatabase, currentDatabankCollection);
        }
      }
    }

    /// <summary>Find a databank with the operating part of databankName</summary>
    /// <param name="dbankName">The name of the databank to look for</param>
    /// <param name="dbankCollection">The collection to search in</param>
    /// <returns>The databank of name databankName within databankCollection. Returns null if no such databank can be found</returns>
    private IDatabank FindDatabank(string dbankName, IDatabankCollection dbankCollection)
    {
      IDatabank foundDbank = null;
      for (int i=0; i<dbankCollection.Count; ++i)
      {
        IDatabank currentDbank = dbankCollection[i];
        // Case-insensitive exact match; the first databank in collection order wins when several
        // names differ only by case.
        if (currentDbank.Name.ToLowerInvariant().CompareTo(dbankName.ToLowerInvariant()) == 0)
        {
          foundDbank = currentDbank;
          break;
        }
      }
      return foundDbank;
    }

    /// <summary>
    /// Returns 0 whether the wizard ran or any pointer argument was null; dbankCount and compCount
    /// must not exceed the entries actually present in the two native arrays.
    /// </summary>
    unsafe public int LaunchElectrolyteWizard(char** sourceRxnDatabanks, int dbankCount, char** compoundIdentifierList, int compCount, char* identifierType, int* callbackFnPtr, int* rxnDetailsFnPtr, int* henryCompFnPtr)
    {
      // Check for null pointers
      if (new IntPtr(sourceRxnDatabanks) == IntPtr.Zero)
      {
        return 0;
      }
      if (new IntPtr(compoundIdentifierList) == IntPtr.Zero)
      {
        return 0;
      }
      if (new IntPtr(identifierType) == IntPtr.Zero)
      {
        return 0;
      }
      if (new IntPtr(callbackFnPtr) == IntPtr.Zero)
      {
        return 0;
      }
      if (new IntPtr(rxnDetailsFnPtr) == IntPtr.Zero)
      {
        return 0;
      }
      if (new IntPtr(henryCompFnPtr) == IntPtr.Zero)
      {
        return 0;
      }
  
      // Never changed below, so every path that returns a value returns 0.
      int retval = 0;
      Hashtable dbank_dbName_HT = new Hashtable();
      try
      {
        string idTypeString = Marshal.PtrToStringAnsi(new IntPtr(identifierType));

        // copy the array of pointers to managed memory
        IntPtr[] dbanksToSearch = new IntPtr[dbankCount];
        // Marshal.Copy throws if a count is negative; a count of 0 copies nothing and the loop
        // below is skipped.
        Marshal.Copy(new IntPtr(sourceRxnDatabanks), dbanksToSearch, 0, dbankCount);

        IntPtr[] idsToFind = new IntPtr[compCount];
        Marshal.Copy(new IntPtr(compoundIdentifierList), idsToFind, 0, compCount);

        /* Create a Hashtable "dbank_dbName_HT" in which each key is an IDatabase object, and each 
         * value is an ArrayList containing a reference to the IDatabank objects that were passed to 
         * us by the binary. Each database is added only once; databanks sharing the same parent 
         * database are collected in the same ArrayList.
         */

        // Split on '.' separator to get each databank name as a string (stored in an array). Then, 
        //   for each of those strings, find the actual IDatabank it refers to, and store that 
        //   reference in the Hashtable

        for (int i=0; i<dbankCount; ++i)
        {
          string currentDbanksString = Marshal.PtrToStringAnsi(dbanksToSearch[i]);
          // Each entry is "database.databank"; any text after a second '.' is ignored, and entries
          // with no '.' are skipped.
          string[] splitDbanks = currentDbanksString.Split(new char[] {'.'});

          if (splitDbanks.Length < 2)
          {
            continue;
          }

          // Find out which APED Database object we need to extract from the collection
          // ASSUMPTION: if one dbank in the string resolves to null, all of the other ones will too.  
          //   So, if they want to add new errors later for "mixed databases", we can do that by checking for it
          //   here.
          IDatabase currentDatabase = this.myDatabaseCollection[splitDbanks[0]];
          if (currentDatabase == null)
          {
            continue;
          }

          // Null if the database reported no databanks at initialization; such an entry is skipped.
          IDatabankCollection currentDatabankCollection = (IDatabankCollection) this.db_dbank_HT[currentDatabase];
          if (currentDatabankCollection == null)
          {
            continue;
          }

          // A name that matches no databank is dropped silently, with no error sent back to the
          // caller.
          IDatabank currentDatabank = FindDatabank(splitDbanks[1], currentDatabankCollection);

          // if a reference was found push it into the Hashtable
          if (currentDatabank != null)
          {
            // if the hashtable doesn't contain the currently-found database yet, add it, along with a 
            //   new ArrayList
            if (!dbank_dbName_HT.ContainsKey(currentDatabase))
            {
              ArrayList currentDbankArrayList = new ArrayList();
              currentDbankArrayList.Add(currentDatabank);
              dbank_dbName_HT.Add(currentDatabase, currentDbankArrayList);
            }

            // if the hashtable DOES contain the currently-found database already, retrieve the existing
            //   ArrayList and add to it
            else
            {
              ArrayList currentDbankArrayList = (ArrayList)dbank_dbName_HT[currentDatabase];
              currentDbankArrayList.Add(currentDatabank);
            }
          }

        }

        /* One hashtable holds the ident number for each compound as we add it, so 
         *   we can index into the array to access the id.             
         */
        Hashtable ident_id_HT = new Hashtable();

        /* "id_ident_HT" maps each identifier string to its ident number, "id_CID_HT" maps each 
         * database to the compound lookup results found for it.
         */
        Hashtable id_ident_HT = new Hashtable();

        // these Hashtables get filled by the compound lookup below
        Hashtable currentCIDHashTable = new Hashtable();
        // These two tables are created once outside the database loop and passed by reference, so
        // each OptimizedFind call can replace or add to the same objects.
        Hashtable currentIdentHashTable = new Hashtable();

        Hashtable id_CID_HT = new Hashtable();

        // Loop variable to keep track of how many string compounds have been provided to us. Used to 
        //     populate the ident_id_HT.
        int numUniqueStrings = 0;

        // Fill the "ident_id_HT" hashtable with ident numbers (the keys) and identifiers (the values) 
        //     from the array we were given. Only the first instance of a string value is recorded.
        for (int i=0; i<compCount; ++i)
        {
          // Duplicate identifier strings keep only the index from their first occurrence, so
          // numbering is dense from 0 with no gaps.
          string currentId = Marshal.PtrToStringAnsi(idsToFind[i]);
          if (!id_ident_HT.ContainsKey(currentId))
          {
            ident_id_HT.Add(numUniqueStrings, currentId);
            id_ident_HT.Add(currentId, numUniqueStrings);
            ++numUniqueStrings;
          }
        }

        // Another outer loop to handle multiple databases.  One iteration per IDatabase being handled in the collection
        foreach (IDatabase currentDatabase in dbank_dbName_HT.Keys)
        {
          ISupportsCompounds currentObj = (ISupportsCompounds)currentDatabase;
          ICompoundManager cmpd_mgr = currentObj.CompoundManager;

          // Both flags are passed by value; any error OptimizedFind reports through errorFlag
          // cannot reach this method.
          int createFlag = 0; // Since we aren't going to create new compounds, this flag stays 0.
          int errorFlag = 0; // By convention, any non-zero value indicates an error created during parsing.

          /* Find out which Compounds already exist for our entire input array. */
          cmpd_mgr.OptimizedFind(id_ident_HT, currentDatabase.Alias, ref currentCIDHashTable, ref currentIdentHashTable,
            createFlag, errorFlag);

          // Each key comes from a different database, so this check always passes here; the table
          // stored is whatever currentCIDHashTable references after the find.
          if (!id_CID_HT.ContainsKey(currentDatabase))
          {
            id_CID_HT.Add(currentDatabase, currentCIDHashTable);
          }
        }

        // Modal; this method does not return until the user closes the wizard.
        ElecWizForm wizardForm = new ElecWizForm(dbank_dbName_HT, id_CID_HT, idTypeString, new IntPtr(callbackFnPtr), new IntPtr(rxnDetailsFnPtr), new IntPtr(henryCompFnPtr));
        wizardForm.ShowDialog();
        wizardForm.Dispose();
      }
      catch (Exception ex)
      {
        // Rethrowing with "throw ex" resets the stack trace to this line.
        throw ex;
      }

      return retval;
    }
  }


}
