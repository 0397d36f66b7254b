/*
 * Holds a single InviteNotice record with one IsActive flag, read and written through the shared
 * connector. Get caches the fetched record in a static field. Initializer must run first: it
 * clears that cache, stores the connector, defines the column, and registers the table with a key
 * array holding one null entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
  public class InviteNoticeModel : Jalsato.Ville.Model
  {
    public static readonly string ROOT_KEY = "InviteNotice";
    private static Jalsato.Ville.AnimalDatabaseConnector sConnector;
    private static Dictionary<string, Type> sFields;
    /// <summary>
    /// Holds the object last returned by Get; Initializer clears it.
    /// </summary>
    private static InviteNoticeModel sInstance = null;
    
    public InviteNoticeModel()
    {
    }
    
    public static void Initializer(global::Jalsato.Ville.AnimalDatabaseConnector pConnector)
    {
      sInstance = null;
      sConnector = pConnector;
      Dictionary<string, Type> field = new Dictionary<string, Type>();
      
      field.Add("IsActive", typeof(bool));
      sFields = field;
      // There is no key column and no PrimaryIdentifier override, so Get and Create take no key.
      sConnector.RegisterModel<InviteNoticeModel>("InviteNotice", new string[] { null });
    }
    
    public override string RootIdentifier { get { return "InviteNotice"; } }
    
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
        return sConnector.TableExists<InviteNoticeModel>();
      }
    }
    
    public static void NotifyAll()
    {
      sConnector.NotifyAll<InviteNoticeModel>();
    }
    
    public static void Truncate(bool pNotify)
    {
      sConnector.Truncate<InviteNoticeModel>(pNotify);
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
    /// Uses the cached object unless nothing is cached or pCreateIfNotExisting is false. For
    /// example, Get() twice calls the connector once, while Get(false) always calls again and
    /// stores whatever it returns, including null.
    /// </summary>
    public static InviteNoticeModel Get(bool pCreateIfNotExisting = true)
    {
      if (sConnector != null) {
        if (sInstance == null || !pCreateIfNotExisting) {
          sInstance = sConnector.Get<InviteNoticeModel>(pCreateIfNotExisting);
        }
      }
      return sInstance;
    }
    
    /// <summary>
    /// Leaves sInstance as it was, so Get can keep returning an object cached before this call.
    /// </summary>
    public static InviteNoticeModel Create()
    {
      if (sConnector == null) {
        return null;
      }
      return sConnector.Create<InviteNoticeModel>();
    }
  }
}
