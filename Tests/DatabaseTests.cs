/*
 * Tests the game database through its generated models, each on a fresh in-memory "Dictionary"
 * connector. xUnit builds a new class instance per test, so the constructor clears every connector
 * and registers the decoration and object-type tables before each test, and Dispose clears them
 * again afterwards. The class is also an IObserver, so one test can attach it to the database and
 * collect save notifications. The shared "PlayerLoop" collection keeps these tests from running in
 * parallel with others that use the same static database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Xunit;

namespace Tests
{
    /// <summary>The game database through its generated models: rows by primary key, finders, notifications, master loading.</summary>
    [Collection("PlayerLoop")]
    public class DatabaseTests : IObserver, IDisposable
    {
        /// <summary>
        /// Filled only by Notify, so it stays empty unless a test has attached this instance to the
        /// connector.
        /// </summary>
        private readonly List<ModelNotifier> mNotified = new List<ModelNotifier>();

        public DatabaseTests()
        {
            // Drops rows left by an earlier test in the collection before the tables are
            // registered again.
            AnimalDatabaseConnector.DestroyAll();
            AnimalDatabaseConnector connector = AnimalDatabaseConnector.GetInstance("Dictionary");
            UserDecorationModel.Initializer(connector);
            MasterObjectTypeModel.Initializer(connector);
        }

        /// <summary>The rows go as AnimalMain's restart drops them: a test starting the game next finds an empty database.</summary>
        public void Dispose()
        {
            AnimalDatabaseConnector.DestroyAll();
        }

        public void Notify(object pObj)
        {
            // The cast throws InvalidCastException if the database passes anything other than a
            // ModelNotifier.
            mNotified.Add((ModelNotifier)pObj);
        }

        private static void saveDecoration(long pId, int pIslandMasterId, bool pNotify)
        {
            // The tests rely on Get with true to give a model for an id that has no row yet; Save
            // stores it, and pNotify decides whether attached observers hear of it.
            UserDecorationModel model = UserDecorationModel.Get(pId, true);
            model.IslandMasterId = pIslandMasterId;
            model.DecorationMasterId = 3;
            model.Save(pNotify);
        }

        [Fact]
        public void SavedRowsAreFoundByPrimaryKeyAndByField()
        {
            saveDecoration(7L, 1, false);
            saveDecoration(8L, 2, false);

            Assert.Null(UserDecorationModel.Get(9L, false));
            Assert.Equal(2, UserDecorationModel.Get(8L, false).IslandMasterId);
            Assert.Equal(7L, UserDecorationModel.Get(7L, false).Id);
            // Only row 7 was saved with island 1, so the filter yields just that id.
            Assert.Equal(new[] { 7L }, UserDecorationModel.Find().Where(m => m.IslandMasterId == 1).Select(m => m.Id).ToArray());
        }

        [Fact]
        public void RemoveAndTruncateDeleteRows()
        {
            saveDecoration(7L, 1, false);
            saveDecoration(8L, 1, false);

            UserDecorationModel.Get(7L, false).Remove(false);
            Assert.Null(UserDecorationModel.Get(7L, false));
            // Two rows were saved and one removed, so one is left.
            Assert.Equal(1, UserDecorationModel.Count);

            UserDecorationModel.Truncate(false);
            Assert.Empty(UserDecorationModel.Find());
        }

        [Fact]
        public void AttachedObserverIsNotifiedOnSaveUntilDetached()
        {
            AnimalDatabaseConnector connector = AnimalDatabaseConnector.GetInstance("Dictionary");
            connector.AttachToDatabase(this);
            saveDecoration(7L, 1, true);
            saveDecoration(8L, 1, false);
            connector.DetachFromDatabase(this);
            saveDecoration(9L, 1, true);

            // Exactly one notification is expected: row 8 was saved without notifying, and row 9
            // was saved after detaching.
            ModelNotifier notifier = Assert.Single(mNotified);
            Assert.Equal(typeof(UserDecorationModel), notifier.ModelType);
            Assert.Equal(7L, (long)notifier.PrimaryValues[0]);
        }

        [Fact]
        public void MasterLoaderFillsItsTableFromTheEncryptedFile()
        {
            // The master directory must exist before the encrypted file is written into it.
            FileUtility.CreateDirectory(EdenConstants.MASTER_DATA_PATH);
            string json = "{\"51\":{\"id\":51,\"type\":2,\"size_x\":2,\"size_y\":3,\"height_min\":0,\"height_max\":1}}";
            TripleDESUtility.WriteEncryptedBytes(ObjectTypeMasterLoader.FILE_PATH, Encoding.UTF8.GetBytes(json));
            // The plain JSON key is absent from the real file on disk, which shows the stored
            // bytes are encrypted.
            Assert.DoesNotContain("size_x", Encoding.UTF8.GetString(File.ReadAllBytes(FileUtility.GetTrueFilePath(ObjectTypeMasterLoader.FILE_PATH))));

            ObjectTypeMasterLoader.Instance.Load();

            MasterObjectTypeModel model = MasterObjectTypeModel.Get(51);
            // The JSON's type field is asserted to read back as ANIMAL, and size_y as SizeY.
            Assert.Equal((int)MasterObjectTypeModel.ObjectType.ANIMAL, model.Type);
            Assert.Equal(3, model.SizeY);
        }
    }
}
