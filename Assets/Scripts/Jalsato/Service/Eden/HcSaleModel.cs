/*
 * Holds a single HcSale record with one IsActive flag, stored through the shared connector. Get
 * caches the fetched record in a static field. Initializer clears that cache, stores the
 * connector, defines the column, and registers the table with a one-null key array and no
 * PrimaryIdentifier override.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
  public class HcSaleModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "HcSale";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    /// <summary>
    /// Holds the record cached by Get; Initializer resets it to null.
    /// </summary>
    private static HcSaleModel sInstance = null;
    
    public HcSaleModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sInstance = null;
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("IsActive", typeof(bool));
      sFields = field;
      sConnector.RegisterModel<HcSaleModel>("HcSale", new string[] { null });
    }
    
    public override string RootIdentifier { get { return "HcSale"; } }
    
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
        return sConnector.TableExists<HcSaleModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<HcSaleModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<HcSaleModel>(pNotify);
    }
    
    protected override global::Jalsato.Ville.DatabaseConnector DBConnector
    {
      get { return sConnector; }
    }
    
    public override Dictionary<string, Type> Fields
    {
      get { return sFields; }
    }
    
    public bool IsActive
    {
      get
      {
        return this.getData<bool>("IsActive");
      }
      set
      {
        this.setData("IsActive", value);
      }
    }
    
    /// <summary>
    /// Fetches from the connector only when nothing is cached or pCreateIfNotExisting is false. For
    /// example, repeated Get() calls after the first return the same cached object, while
    /// Get(false) fetches again and overwrites the cache with the result, even null.
    /// </summary>
    public static HcSaleModel Get(bool pCreateIfNotExisting = true)
    {
      if (sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<HcSaleModel>(pCreateIfNotExisting);
        }
      }
      return sInstance;
    }
    
    /// <summary>
    /// Does not update sInstance, so a record created here is not what a later Get() returns while
    /// an older object is cached.
    /// </summary>
    public static HcSaleModel Create()
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<HcSaleModel>();
    }
  }
}
