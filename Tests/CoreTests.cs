// Tests of the framework core: state machines, virtual file paths and the request queue, through the game's own classes.
using System;
using System.IO;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which these need because PlayerLoop,
    /// its DataPath and the singletons they drive are static.
    /// </summary>
    [Collection("PlayerLoop")]
    public class CoreTests
    {
        /// <summary>
        /// Every frame queues the same point (100, 200, 0), so each event position asserted below
        /// comes from here; only the button state changes.
        /// </summary>
        private static void frame(bool pMouseDown)
        {
            PlayerLoop.QueueInput(null, new Vector3(100f, 200f, 0f), pMouseDown);
            PlayerLoop.Frame();
        }

        [Fact]
        public void BaseInputSwitchesAtTheNextFrameAndResetYieldsAtOnce()
        {
            PlayerLoop.Reset();
            var tInput = new BaseInput();
            BaseInput.InputEvent tEvent;

            // StateStart switches to StateIdle, which runs only at the next Update
            frame(true);
            tInput.Update();
            Assert.False(tInput.TryPopEvent(out tEvent));

            frame(true);
            tInput.Update();
            Assert.True(tInput.TryPopEvent(out tEvent));
            Assert.Equal(BaseInput.EventType.OnTap, tEvent.type);
            // The event drops the z of the queued point: (100, 200, 0) becomes (100, 200).
            Assert.Equal(new Vector2(100f, 200f), tEvent.position);

            // Reset yields to StateIdle: the held button is a new tap before any Update
            tInput.Reset();
            // No frame and no Update come between Reset and this pop, so the tap is reported by
            // Reset itself.
            Assert.True(tInput.TryPopEvent(out tEvent));
            Assert.Equal(BaseInput.EventType.OnTap, tEvent.type);

            // release: StateTapped switches to StateReleased, which reports at the following Update
            frame(false);
            // The first Update after the release only moves to StateReleased, so nothing is
            // reported yet.
            tInput.Update();
            Assert.False(tInput.TryPopEvent(out tEvent));
            frame(false);
            tInput.Update();
            Assert.True(tInput.TryPopEvent(out tEvent));
            Assert.Equal(BaseInput.EventType.OnRelease, tEvent.type);
        }

        [Fact]
        public void VersionModuleKeepsMasterVersionsUnderTheExtPath()
        {
            // A fresh directory per run: the False at the start holds only while no version file
            // exists. "N" gives 32 hex digits without dashes.
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
            string tVersions = Path.Combine(Application.persistentDataPath, "versions");

            // no version file yet: it reads as null, the master is not there
            Assert.False(VersionModule.HasMaster("master_plant", "3"));

            VersionModule.Save("master_plant", "3");
            // The version is a plain text file named after the key plus ".txt", holding the
            // version string as it was given.
            Assert.Equal("3", File.ReadAllText(Path.Combine(tVersions, "master_plant.txt")));
            Assert.True(VersionModule.HasMaster("master_plant", "3"));
            // Only an exact match counts: the saved "3" does not satisfy "4".
            Assert.False(VersionModule.HasMaster("master_plant", "4"));

            // with the master's file name, the data file under ext://master/eden/ must exist too
            Assert.False(VersionModule.HasMaster("master_plant", "3", "Plant"));
            string tMasters = Path.Combine(Application.persistentDataPath, "master/eden");
            Directory.CreateDirectory(tMasters);
            // Any content does, here an empty JSON array; the file only has to exist.
            File.WriteAllText(Path.Combine(tMasters, "Plant.txt"), "[]");
            Assert.True(VersionModule.HasMaster("master_plant", "3", "Plant"));
        }
    

        [Fact]
        public void CommunicationEngineGathersTwoPlantPutsIntoOneRequestThatExpectsBothPurchases()
        {
            PlayerLoop.Reset();
            // A fresh data path, so the masters saved below cannot reach another test.
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
            var tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
            ModelInitializer.Initialize(tConnector);
            MastermodelInitializer.Initialize(tConnector);
            var tPresentation = AnimalDatabaseConnector.GetInstance("Dictionary");
            CommonPresentationmodelInitializer.Initialize(tPresentation);
            PresentationmodelInitializer.Initialize(tPresentation);
            // the shop and plant masters as api_master_load stores them
            string tMasters = Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data/master");
            new MasterDataModule().Save("Shop", File.ReadAllBytes(Path.Combine(tMasters, "Shop.json")));
            new MasterDataModule().Save("Plant", File.ReadAllBytes(Path.Combine(tMasters, "Plant.json")));
            ShopMasterLoader.Instance.Load();
            PlantMasterLoader.Instance.Load();
            var tStatus = UserStatusModel.Get(true);
            // The start for the arithmetic below: 500 − 10 − 10 = 480 after the two purchases.
            tStatus.Point = 500;
            tStatus.Save(false);

            // two purchases of the same plant (10 LP each) in a row: one queued request expecting both
            var tEngine = CommunicationEngine.GetInstance();
            try
            {
                var tFirst = new PlantPutRequest(1, 1, 1, 3, 4, null);
                // It differs from the first only in its fourth argument, so both buy the same
                // plant.
                var tSecond = new PlantPutRequest(1, 1, 1, 5, 4, null);
                tEngine.AddRequest(tFirst, false);
                tEngine.AddRequest(tSecond, false);
                // The points are taken off locally as each request is added, before any answer
                // from the server.
                Assert.Equal(480, UserStatusModel.Get(true).Point);
                // The first request holds the expectation for both purchases, because the second
                // is merged into it.
                Assert.Equal(480, tFirst.Expected);
                Assert.True(tEngine.IsBusy());

                // LP the server adds meanwhile goes to the queued request only (the second is part of it)
                tEngine.AddPoint(7);
                // 480 + 7 = 487 on the queued request; the merged second one keeps its own 480.
                Assert.Equal(487, tFirst.Expected);
                Assert.Equal(480, tSecond.Expected);
            }
            finally
            {
                // Engine and connectors are static; they go even when an assertion fails, so the
                // next test never finds a busy engine.
                CommunicationEngine.DestroyInstance();
                AnimalDatabaseConnector.DestroyAll();
            }
            // GetInstance after DestroyInstance gives a new engine, which starts idle.
            Assert.False(CommunicationEngine.GetInstance().IsBusy());
        }
    }
}
