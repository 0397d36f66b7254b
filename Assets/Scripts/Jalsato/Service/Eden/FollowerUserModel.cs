/*
 * Maps one row per user, keyed by UserId, onto a shared AnimalDatabaseConnector. Initializer
 * stores the connector, builds the column-to-type map and registers the table. After that, each
 * property reads or writes its column by name through getData and setData. The static helpers pass
 * table-wide queries such as Count, Find, ElementAt and UpdateAll to the same connector.
 * Initializer must run before any other member is used: Get, Create, ElementAt and UpdateAll
 * return null or 0 without it, while the rest use the connector directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Jalsato.Service.Eden
{
  public class FollowerUserModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "FollowerUser";
    /// <summary>
    /// Shared by every instance and every static helper, and assigned only in Initializer.
    /// </summary>
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    /// <summary>
    /// Maps each column name to its CLR type; the property accessors below use the same string
    /// keys.
    /// </summary>
    private static Dictionary<string, Type> sFields;
    
    public FollowerUserModel()
    {
    }
    
    /// <summary>
    /// A repeated call replaces both the connector and the field map, so the last call wins;
    /// sConnector is assigned first because RegisterModel is called through it.
    /// </summary>
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("UserId", typeof(long));
      field.Add("Nickname", typeof(string));
      field.Add("Level", typeof(int));
      field.Add("IsMutual", typeof(int));
      field.Add("IsLeaderAnimal", typeof(bool));
      field.Add("AnimalMasterId", typeof(int));
      field.Add("AnimalStep", typeof(int));
      field.Add("AnimalCharmMasterId", typeof(int));
      sFields = field;
      // The key column named here is the same one PrimaryIdentifier returns, so Get and Create
      // address that column.
      sConnector.RegisterModel<FollowerUserModel>("FollowerUser", "UserId");
    }
    
    public override string RootIdentifier { get { return "FollowerUser"; } }
    /// <summary>
    /// Allocates a new array on each read, so changing the returned array does not affect later
    /// reads.
    /// </summary>
    public override string[] PrimaryIdentifier { get { return new string[] { "UserId" }; } }
    
    /// <summary>
    /// Uses ROOT_KEY, which holds the same text as RootIdentifier; there is no null check, so
    /// Initializer must have run.
    /// </summary>
    public static System.Collections.ICollection Keys
    {
      get
      {
        return sConnector.GetKeys(ROOT_KEY);
      }
    }
    
    /// <summary>
    /// Removes this row through the connector and forwards pNotify unchanged.
    /// </summary>
    public void Clear(bool pNotify)
    {
      sConnector.Remove(this, pNotify);
    }
    
    public static bool TableExists
    {
      get {
        return sConnector.TableExists<FollowerUserModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<FollowerUserModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<FollowerUserModel>(pNotify);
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
    /// Primary key column, stored as long; Get and Create take the same value boxed in a
    /// one-element object array.
    /// </summary>
    public long UserId
    {
      get
      {
        return this.getData<long>("UserId");
      }
      set
      {
        this.setData("UserId", value);
      }
    }
    
    /// <summary>
    /// Reads the UserId column across stored rows through the connector and returns it as a list of
    /// long.
    /// </summary>
    public static List<long> GetAllUserId()
    {
      return sConnector.GetAll<long>(typeof(FollowerUserModel), "UserId");
    }
    
    public string Nickname
    {
      get
      {
        return this.getData<string>("Nickname");
      }
      set
      {
        this.setData("Nickname", value);
      }
    }
    
    public int Level
    {
      get
      {
        return this.getData<int>("Level");
      }
      set
      {
        this.setData("Level", value);
      }
    }
    
    /// <summary>
    /// Stored as int rather than bool, unlike IsLeaderAnimal, so callers compare it with numbers.
    /// </summary>
    public int IsMutual
    {
      get
      {
        return this.getData<int>("IsMutual");
      }
      set
      {
        this.setData("IsMutual", value);
      }
    }
    
    public bool IsLeaderAnimal
    {
      get
      {
        return this.getData<bool>("IsLeaderAnimal");
      }
      set
      {
        this.setData("IsLeaderAnimal", value);
      }
    }
    
    public int AnimalMasterId
    {
      get
      {
        return this.getData<int>("AnimalMasterId");
      }
      set
      {
        this.setData("AnimalMasterId", value);
      }
    }
    
    /// <summary>
    /// Collects the AnimalMasterId column across stored rows as a list of int.
    /// </summary>
    public static List<int> GetAllAnimalMasterId()
    {
      return sConnector.GetAll<int>(typeof(FollowerUserModel), "AnimalMasterId");
    }
    
    public int AnimalStep
    {
      get
      {
        return this.getData<int>("AnimalStep");
      }
      set
      {
        this.setData("AnimalStep", value);
      }
    }
    
    public int AnimalCharmMasterId
    {
      get
      {
        return this.getData<int>("AnimalCharmMasterId");
      }
      set
      {
        this.setData("AnimalCharmMasterId", value);
      }
    }
    
    /// <summary>
    /// Collects the AnimalCharmMasterId column across stored rows as a list of int.
    /// </summary>
    public static List<int> GetAllAnimalCharmMasterId()
    {
      return sConnector.GetAll<int>(typeof(FollowerUserModel), "AnimalCharmMasterId");
    }
    
    /// <summary>
    /// Wraps pUserId in a key array that matches PrimaryIdentifier and forwards
    /// pCreateIfNotExisting, which defaults to true; returns null if Initializer has not set a
    /// connector.
    /// </summary>
    public static FollowerUserModel Get(long pUserId, bool pCreateIfNotExisting = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Get<FollowerUserModel>(new object[] { pUserId }, pCreateIfNotExisting);
    }
    
    /// <summary>
    /// Uses the same null guard as Get and the same one-element key array.
    /// </summary>
    public static FollowerUserModel Create(long pUserId)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<FollowerUserModel>(new object[] { pUserId });
    }
    
    /// <summary>
    /// Has no null guard, so reading it before Initializer throws NullReferenceException.
    /// </summary>
    public static int Count
    {
      get {
        return sConnector.Count<FollowerUserModel>();
      }
    }
    
    public static bool IsEmpty
    {
      get {
        return sConnector.IsEmpty<FollowerUserModel>();
      }
    }
    
    public static IEnumerable<FollowerUserModel> Find()
    {
      IEnumerable<FollowerUserModel> result = sConnector.Find<FollowerUserModel>();
      return result;
    }
    
    /// <summary>
    /// pOrderByAttr defaults to null and pAscending to true; both go straight to the connector with
    /// the index.
    /// </summary>
    public static FollowerUserModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.ElementAt<FollowerUserModel>(pIndex, pOrderByAttr, pAscending);
    }
    
    /// <summary>
    /// Returns 0 without touching storage when no connector is set; otherwise returns the
    /// connector's result, and the condition pair is optional.
    /// </summary>
    public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
    {
      if (sConnector == null) {
        return 0;
      }
      return sConnector.UpdateAll<FollowerUserModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
    }
  }
}
