/*
 * Keeps one row per IslandMasterId with a grid position and a visibility flag, persisted through
 * the shared connector. Initializer stores the connector, builds the column map and registers
 * IslandMasterId as the key. The instance properties then read and write their columns by name,
 * and GridPosition combines the X and Y columns into one value. The static helpers pass lookups
 * and bulk operations to the same connector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden
{
  public class GemNeighborModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "GemNeighbor";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    
    public GemNeighborModel()
    {
    }
    
    /// <summary>
    /// Builds a new GridPosition from X and Y on each read, so editing the returned value does not
    /// change the row until it is assigned back. Assigning writes X and then Y as two separate
    /// setData calls; for example, a position of (4, 7) sets X to 4 and then Y to 7.
    /// </summary>
    public GridPosition GridPosition
    {
      get
      {
	return new GridPosition(this.X, this.Y);
      }
      set
      {
	this.X = value.x;
	this.Y = value.y;
      }
    }
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      // Assigned before RegisterModel because that call goes through sConnector; a repeated call
      // replaces the connector and the field map.
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("IslandMasterId", typeof(long));
      field.Add("X", typeof(int));
      field.Add("Y", typeof(int));
      field.Add("Visible", typeof(bool));
      sFields = field;
      // Registers the same single key column that PrimaryIdentifier returns.
      sConnector.RegisterModel<GemNeighborModel>("GemNeighbor", "IslandMasterId");
    }
    
    public override string RootIdentifier { get { return "GemNeighbor"; } }
    public override string[] PrimaryIdentifier { get { return new string[] { "IslandMasterId" }; } }
    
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
        return sConnector.TableExists<GemNeighborModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<GemNeighborModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<GemNeighborModel>(pNotify);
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
    /// Key column, typed long here, while IslandDisableObjectModel stores a column of the same name
    /// as int.
    /// </summary>
    public long IslandMasterId
    {
      get
      {
        return this.getData<long>("IslandMasterId");
      }
      set
      {
        this.setData("IslandMasterId", value);
      }
    }
    
    /// <summary>
    /// Reads the IslandMasterId column across stored rows as a list of long.
    /// </summary>
    public static List<long> GetAllIslandMasterId()
    {
      return sConnector.GetAll<long>(typeof(GemNeighborModel), "IslandMasterId");
    }
    
    /// <summary>
    /// Holds the X coordinate, which GridPosition also reads and writes.
    /// </summary>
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
    
    public bool Visible
    {
      get
      {
        return this.getData<bool>("Visible");
      }
      set
      {
        this.setData("Visible", value);
      }
    }
    
    /// <summary>
    /// Wraps pIslandMasterId in a one-element key array and forwards the flag, which defaults to
    /// true; returns null when no connector is set.
    /// </summary>
    public static GemNeighborModel Get(long pIslandMasterId, bool pCreateIfNotExisting = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Get<GemNeighborModel>(new object[] { pIslandMasterId }, pCreateIfNotExisting);
    }
    
    /// <summary>
    /// Has the same null guard as Get and builds the same key array.
    /// </summary>
    public static GemNeighborModel Create(long pIslandMasterId)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<GemNeighborModel>(new object[] { pIslandMasterId });
    }
    
    /// <summary>
    /// Has no null guard, so Initializer must have run before this is read.
    /// </summary>
    public static int Count
    {
      get {
        return sConnector.Count<GemNeighborModel>();
      }
    }
    
    public static bool IsEmpty
    {
      get {
        return sConnector.IsEmpty<GemNeighborModel>();
      }
    }
    
    /// <summary>
    /// Returns the connector's enumerable directly, without copying or filtering it.
    /// </summary>
    public static IEnumerable<GemNeighborModel> Find()
    {
      IEnumerable<GemNeighborModel> result = sConnector.Find<GemNeighborModel>();
      return result;
    }
    
    /// <summary>
    /// The index and the optional ordering column and direction go straight to the connector;
    /// returns null when no connector is set.
    /// </summary>
    public static GemNeighborModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.ElementAt<GemNeighborModel>(pIndex, pOrderByAttr, pAscending);
    }
    
    /// <summary>
    /// Returns 0 when no connector is set; otherwise it forwards the field, the value and the
    /// optional condition pair.
    /// </summary>
    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
    {
      if (sConnector == null) {
        return 0;
      }
      return sConnector.UpdateAll<GemNeighborModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
  }
}
