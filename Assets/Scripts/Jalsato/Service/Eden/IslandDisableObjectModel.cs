/*
 * Marks grid cells on an island, one row per (IslandMasterId, X, Y) combination, stored through
 * the shared connector. Initializer stores the connector, defines the three int columns and
 * registers all three as a composite key. Get and Create build the key array in that same order. A
 * row has no other column, so whether a row exists is all it records. The static helpers pass
 * lookups and bulk updates to the connector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden
{
  public class IslandDisableObjectModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "IslandDisableObject";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    
    public IslandDisableObjectModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("IslandMasterId", typeof(int));
      field.Add("X", typeof(int));
      field.Add("Y", typeof(int));
      sFields = field;
      // The key order here, in PrimaryIdentifier and in the Get and Create key arrays must stay
      // the same, or values would land in the wrong key columns.
      sConnector.RegisterModel<IslandDisableObjectModel>("IslandDisableObject", "IslandMasterId", "X", "Y");
    }
    
    public override string RootIdentifier { get { return "IslandDisableObject"; } }
    /// <summary>
    /// Returns a new array on each read, in the same order as the registration above.
    /// </summary>
    public override string[] PrimaryIdentifier { get { return new string[] { "IslandMasterId", "X", "Y" }; } }
    
    public static System.Collections.ICollection Keys
    {
      get
      {
        return sConnector.GetKeys(ROOT_KEY);
      }
    }
    
    public void Clear(bool pNotify)
    {
      sConnector.Remove(this, pNotify);
    }
    
    public static bool TableExists
    {
      get {
        return sConnector.TableExists<IslandDisableObjectModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<IslandDisableObjectModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<IslandDisableObjectModel>(pNotify);
    }
    
    protected override global::Jalsato.Ville.DatabaseConnector DBConnector
    {
      get { return sConnector; }
    }
    
    public override Dictionary<string, Type> Fields
    {
      get { return sFields; }
    }
    
    /// <summary>
    /// Stored as int here, while GemNeighborModel stores a column of the same name as long.
    /// </summary>
    public int IslandMasterId
    {
      get
      {
        return this.getData<int>("IslandMasterId");
      }
      set
      {
        this.setData("IslandMasterId", value);
      }
    }
    
    /// <summary>
    /// Reads the IslandMasterId column across stored rows as a list of int.
    /// </summary>
    public static List<int> GetAllIslandMasterId()
    {
      return sConnector.GetAll<int>(typeof(IslandDisableObjectModel), "IslandMasterId");
    }
    
    public int X
    {
      get
      {
        return this.getData<int>("X");
      }
      set
      {
        this.setData("X", value);
      }
    }
    
    public int Y
    {
      get
      {
        return this.getData<int>("Y");
      }
      set
      {
        this.setData("Y", value);
      }
    }
    
    /// <summary>
    /// Builds the key array in registration order; for example, Get(3, 10, 4) looks up the key {3,
    /// 10, 4} with the flag defaulting to true. Returns null when no connector is set.
    /// </summary>
    public static IslandDisableObjectModel Get(int pIslandMasterId, int pX, int pY, bool pCreateIfNotExisting = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Get<IslandDisableObjectModel>(new object[] { pIslandMasterId, pX, pY }, pCreateIfNotExisting);
    }
    
    /// <summary>
    /// Uses the same three-value key order and null guard as Get.
    /// </summary>
    public static IslandDisableObjectModel Create(int pIslandMasterId, int pX, int pY)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<IslandDisableObjectModel>(new object[] { pIslandMasterId, pX, pY });
    }
    
    /// <summary>
    /// Has no null guard, so Initializer must have run before this is read.
    /// </summary>
    public static int Count
    {
      get {
        return sConnector.Count<IslandDisableObjectModel>();
      }
    }
    
    public static bool IsEmpty
    {
      get {
        return sConnector.IsEmpty<IslandDisableObjectModel>();
      }
    }
    
    /// <summary>
    /// Returns the connector's enumerable without filtering it; callers filter by island
    /// themselves, as IslandDisableObjectTempModel does.
    /// </summary>
    public static IEnumerable<IslandDisableObjectModel> Find()
    {
      IEnumerable<IslandDisableObjectModel> result = sConnector.Find<IslandDisableObjectModel>();
      return result;
    }
    
    /// <summary>
    /// The index and the optional ordering go straight to the connector; returns null without one.
    /// </summary>
    public static IslandDisableObjectModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.ElementAt<IslandDisableObjectModel>(pIndex, pOrderByAttr, pAscending);
    }
    
    /// <summary>
    /// Returns 0 when no connector is set; otherwise it passes the field and value and the optional
    /// condition pair straight through.
    /// </summary>
    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
    {
      if (sConnector == null) {
        return 0;
      }
      return sConnector.UpdateAll<IslandDisableObjectModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
  }
}
