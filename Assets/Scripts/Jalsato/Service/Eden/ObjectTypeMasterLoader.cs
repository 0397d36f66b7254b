/*
 * Loads the ObjectType master data: decrypts the file, parses it as JSON and stores one dictionary
 * per top-level entry under "ObjectType" in the database's "Master" map. MasterObjectTypeModel is
 * truncated first, and each entry keeps six integer fields: Id, Type, SizeX, SizeY, HeightMin and
 * HeightMax. Instance and DestroyInstance manage one shared loader.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Jalsato.Ville;
using Jalsato.Ville.DB;

namespace Jalsato.Service.Eden
{
	public class ObjectTypeMasterLoader
	{
		public readonly static string NAME = "ObjectType";
		public readonly static string FILE_PATH = EdenConstants.MASTER_DATA_PATH + "ObjectType.txt";

		/// <summary>
		/// Volatile pairs with the double-checked lock in Instance.
		/// </summary>
		private static volatile ObjectTypeMasterLoader sInst = null;
		private static object sLock = new object();

		public ObjectTypeMasterLoader() {}

		/// <summary>
		/// Creates the loader lazily; the lock is only entered while the field is still null.
		/// </summary>
		public static ObjectTypeMasterLoader Instance 
		{
			get {
				if (sInst == null) {
					lock (sLock) {
						if (sInst == null)
						{
							sInst = new ObjectTypeMasterLoader();
						}
					}
				}
				return sInst;
			}
		}
		public static void DestroyInstance() 
		{
			if (sInst != null) {
				sInst = null;
			}
		}
		
		public void Load()
		{
			// Truncation comes first, so a failed file read leaves the model empty.
			MasterObjectTypeModel.Truncate(false);
			
			// テキストデータ読込
			byte[] inputBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
			if (inputBytes == null)
			{
				throw new AnimalException(AnimalError.MASTER_DATA_LOAD_FROM_FILE_FAILED, "Master data file for " + NAME + "Text could not be found");
			}
			
			Dictionary<string, object> MasterObjectType = new Dictionary<string, object>();
			
			// JSONの配列をDictionaryに変換
			var Encoder = new UTF8Encoding();
			Jalsato.Ville.LitJson.JsonData jsonData = Jalsato.Ville.LitJson.JsonMapper.ToObject(Encoder.GetString(inputBytes));
			
			foreach (string key in jsonData.Keys)
			{
				MasterObjectType[key] = new Dictionary<string, object>();
				// The six fields are stored as ints via Convert.ToInt32, e.g. "2" becomes 2; a
				// non-integer value throws and nothing is stored.
				Jalsato.Ville.LitJson.JsonData data = jsonData[key];
				
		        (MasterObjectType[key] as Dictionary<string, object>).Add("Id", Convert.ToInt32(data["id"].ToString()));
		        (MasterObjectType[key] as Dictionary<string, object>).Add("Type", Convert.ToInt32(data["type"].ToString()));
		        (MasterObjectType[key] as Dictionary<string, object>).Add("SizeX", Convert.ToInt32(data["size_x"].ToString()));
		        (MasterObjectType[key] as Dictionary<string, object>).Add("SizeY", Convert.ToInt32(data["size_y"].ToString()));
		        (MasterObjectType[key] as Dictionary<string, object>).Add("HeightMin", Convert.ToInt32(data["height_min"].ToString()));
		        (MasterObjectType[key] as Dictionary<string, object>).Add("HeightMax", Convert.ToInt32(data["height_max"].ToString()));
		}
			
			// Dictionaryデータベースに登録
			DictionaryDatabase database = (DictionaryDatabase)AnimalDatabaseConnector.GetInstance("Dictionary").GetDatabase();
			// The database returned for "Dictionary" must be a DictionaryDatabase, or the cast
			// above throws InvalidCastException.
			var dataMap = database.Data;
			
			if (!dataMap.ContainsKey("Master")) {
				dataMap.Add("Master", new Dictionary<string, object>());
			}
			
			((Dictionary<string, object>)dataMap["Master"])["ObjectType"] = MasterObjectType;
		}
	}
}
