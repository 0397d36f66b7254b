using System.Collections.Generic;
using System.Collections;
using Jalsato.Ville;
using System;          
using UnityEngine;

namespace Jalsato.Service.Eden {
	
/// <summary>
/// Single-row model. Every member goes through the static connector, so Initializer must run first.
/// </summary>
public class PresentationTutorialplusMessageModel : Model {
	public static readonly string ROOT_KEY = "Presentation.TutorialplusMessage";
	private static AnimalDatabaseConnector sConnector = null;
	private static Dictionary<string, Type> sFields = null;
	private static PresentationTutorialplusMessageModel sInstance = null;

public static void Initializer(AnimalDatabaseConnector pConnector) {
	// Cleared so a row cached under a previous connector is never returned after
	// re-initialisation.
	sInstance = null;
	sConnector = pConnector;
	// Each key must match the string used by the accessors below, and its type must match their
	// getData type argument.
	sFields = new Dictionary<string, Type> () {
		{"Button", typeof(string)},
		{"Mc", typeof(string)},
		{"MessageArrow", typeof(string)},
		{"MessageText", typeof(string)},
		{"MessageRightText", typeof(string)},
		{"Message2Text", typeof(string)},
		{"Message", typeof(string)},
	};
	// A key list holding one null registers no primary key column, which is why Get takes no id.
	sConnector.RegisterModel<PresentationTutorialplusMessageModel>(ROOT_KEY, new string[] { null });
}

public override string RootIdentifier { get { return ROOT_KEY; } }

/// <summary>
/// These statics dereference sConnector with no null check, unlike Get and Create.
/// </summary>
public static ICollection Keys { get { return sConnector.GetKeys (ROOT_KEY); } }

public void Clear(bool pNotify) {
	sConnector.Remove (this, pNotify);
}

public static bool TableExists { get { return sConnector.TableExists<PresentationTutorialplusMessageModel> (); } }

public static void NotifyAll() {
	sConnector.NotifyAll<PresentationTutorialplusMessageModel>();
}

public static void Truncate(bool pNotify) {
	sConnector.Truncate<PresentationTutorialplusMessageModel>(pNotify);
}

protected override DatabaseConnector DBConnector { get { return sConnector; } }

public override Dictionary<string, Type> Fields { get { return sFields; } }

        //ServerDataから取得した値
		/// <summary>
		/// Gets or sets the button.
		/// </summary>
		/// <value>The button.</value>
		public string  Button {
			get { return getData<string>("Button"); }
			set { setData("Button", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the mc.
		/// </summary>
		/// <value>The mc.</value>
		public string  Mc {
			get { return getData<string>("Mc"); }
			set { setData("Mc", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the message arrow.
		/// </summary>
		/// <value>The message arrow.</value>
		public string  MessageArrow {
			get { return getData<string>("MessageArrow"); }
			set { setData("MessageArrow", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the message text.
		/// </summary>
		/// <value>The message text.</value>
		public string  MessageText {
			get { return getData<string>("MessageText"); }
			set { setData("MessageText", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the message right text.
		/// </summary>
		/// <value>The message right text.</value>
		public string  MessageRightText {
			get { return getData<string>("MessageRightText"); }
			set { setData("MessageRightText", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the message2 text.
		/// </summary>
		/// <value>The message2 text.</value>
		public string  Message2Text {
			get { return getData<string>("Message2Text"); }
			set { setData("Message2Text", value); }
        }
		
//ServerDataから取得した値
		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public string  Message {
			get { return getData<string>("Message"); }
			set { setData("Message", value); }
        }
		

    /// <summary>
    /// インスタンス取得
    /// </summary>
	/// <param name="pCreateIfNotExisting">create if not existing</param>
    public static PresentationTutorialplusMessageModel Get(bool pCreateIfNotExisting = true)
    {
        if (sConnector == null)
        {
            return null;
        }
        // With true, a cached row is returned without asking the connector; with false, the
        // connector is queried every call and its result, possibly null, replaces the cache.
        if (sInstance == null || ! pCreateIfNotExisting) {
            sInstance = sConnector.Get<PresentationTutorialplusMessageModel>(pCreateIfNotExisting);
        }
        return sInstance;
    }

    /// <summary>
    /// インスタンス生成
    /// </summary>
    public static PresentationTutorialplusMessageModel Create() {
        if (sConnector == null) {
            return null;
        }
        // The new row is not stored in sInstance, so Get(true) keeps returning any row already
        // cached.
        return sConnector.Create<PresentationTutorialplusMessageModel>();
    }
	}
}
