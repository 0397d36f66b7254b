// Tests of the tutorial: a new player's first launch in the example's scene, run frame by frame against the server
// stand-in, the player pressing the views' buttons as an LWF button press does.
using System;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Service.Eden;
using Jalsato.Service.Eden.Tutorial;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        private const string ENCOUNTER = "Window.Animal.Encounter";

        /// <summary>
        /// Static because the static helpers keep it between frames; the constructor resets it, so
        /// a label left by an earlier test cannot hide the first animation of this one.
        /// </summary>
        private static string sMessageLabel;

        public TutorialTests()
        {
            // Set before the scene loads, so the boot makes a new player who starts at the
            // introduction.
            mServer.Player.NextTutorial = (int)TutorialId.BeginnerIntroduction;
            loadScene();
            sMessageLabel = null;
        }

        /// <summary>Once the view shows (and what it waits for is there), it fires the event as its LWF does.</summary>
        private static void fire(string pView, string pEvent, Func<bool> pReady = null)
        {
            // This class's own press plays the tutorial while it waits, so fire is how the base
            // press is reached before the tutorial runs.
            GameTest.press(pView, pEvent, pReady);
        }

        /// <summary>The title's start, the opening movie played to its end (it plays while the assets download in the
        /// background), the letter tapped, its fade-out ended: the tutorial is on.</summary>
        private static void firstLaunch()
        {
            fire("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            // The movie's end is only fired once the background download has finished.
            fire("Window.Movie.Opening", "Done", () => !AnimalMain.Instance.BackgroundDownloadForTutorial);
            fire("Window.Letter", "Press");
            fire("Common.Fade", "FadeOutEnd");
            Assert.True(runUntil(() => TutorialEngine.GetInstance().IsBusy));
        }

        /// <summary>What the tutorial's views do by themselves as their LWF plays (the message's show and hide
        /// animations and the map effects end), and the player's tap on the message whenever it asks for one.</summary>
        private static bool play(Func<bool> pCondition)
        {
            // On every frame checked, the message and the map effects get their events before the
            // condition is tested.
            return runUntil(() =>
            {
                animateMessage();
                endMapEffects();
                return pCondition();
            });
        }

        private static void animateMessage()
        {
            if (!ViewEngine.GetInstance().IsPrepared("Tutorialplus.Message"))
            {
                return;
            }
            PresentationTutorialplusMessageModel tModel = PresentationTutorialplusMessageModel.Get();
            LwfIntegration tView = ViewEngine.GetInstance().FindPreparedView("Tutorialplus.Message");
            // ShowStop and HideStop are fired once per change of label, not on every frame the
            // animation runs.
            if (tModel.Mc != sMessageLabel)
            {
                sMessageLabel = tModel.Mc;
                if (Dialog.ToState(tModel.Mc) == Dialog.State.Showing)
                {
                    tView.FireEvent("ShowStop", null);
                }
                else if (Dialog.ToState(tModel.Mc) == Dialog.State.Hiding)
                {
                    tView.FireEvent("HideStop", null);
                }
            }
            else if (Dialog.ToState(tModel.Mc) == Dialog.State.Shown && tModel.MessageArrow == "SHOW")
            {
                // While the arrow shows, the message is tapped on every frame that is checked.
                tView.FireEvent("MessagePress", null);
            }
        }

        /// <summary>The map effects shown (the animal icon over a plant is one) and their LWF, once loaded.</summary>
        private static IEnumerable<KeyValuePair<string, LwfBase>> mapEffects()
        {
            // With no effect table there are no effects to end or tap.
            if (!PresentationMapEffectModel.TableExists)
            {
                yield break;
            }
            // The models are copied to a list first, because ending an effect can change them
            // while the loop runs.
            foreach (PresentationMapEffectModel tModel in PresentationMapEffectModel.Find().ToList())
            {
                MapElement tEffect = ViewEngine.GetInstance().Map.GetMapElement(typeof(PresentationMapEffectModel), tModel.Id);
                // Effects whose LWF is not loaded yet are skipped here and picked up on a later
                // frame.
                if (tEffect != null && tEffect.Lwf != null && tEffect.Lwf.lwf != null)
                {
                    yield return new KeyValuePair<string, LwfBase>(tModel.LwfName, tEffect.Lwf);
                }
            }
        }

        /// <summary>Each effect plays to its end, but the animal icon, which waits for the player's tap.</summary>
        private static void endMapEffects()
        {
            // The lazy sequence is read to its end before any Done is sent, so ending an effect
            // cannot change it while it is being read.
            foreach (KeyValuePair<string, LwfBase> tEffect in mapEffects().ToList())
            {
                if (tEffect.Key != PresentationMapEffectModule.EffectType.effect_animal_encounter.ToString())
                {
                    tEffect.Value.lwf.DispatchEvent("Done");
                }
            }
        }

        /// <summary>The player taps the animal icon over the plant, in the middle of the box its art gives it; the tap goes through the map.</summary>
        private static void tapAnimalIcon()
        {
            // The icon is looked up again on each call, because it may only appear after some
            // frames; with no icon, FirstOrDefault gives a default pair whose Value is null.
            Func<LwfBase> tIcon = () => mapEffects().FirstOrDefault(e => e.Key == PresentationMapEffectModule.EffectType.effect_animal_encounter.ToString()).Value;
            // The collider is needed as well, because the tap point is taken from its centre.
            Assert.True(play(() => tIcon() != null && tIcon().HasCollider()), "no animal icon");
            tap(tIcon().transform.position + tIcon().Collider().center);
        }

        /// <summary>Plays until the tutorial is at that step of that part.</summary>
        private static void at(TutorialId pId, int pIndex)
        {
            // On failure the message gives the part and step reached and the ones waited for, as
            // "id/index".
            Assert.True(play(() => TutorialModel.Get().Id == (int)pId && TutorialModel.Get().Index == pIndex),
                "the tutorial stopped at " + TutorialModel.Get().Id + "/" + TutorialModel.Get().Index + " before " + (int)pId + "/" + pIndex);
            // A few frames let the step settle before the player acts.
            PlayerLoop.Run(5);
        }

        /// <summary>The player presses a button of a view once the view shows.</summary>
        private static void press(string pView, string pEvent, object pData = null)
        {
            // This hides the base press: it plays the messages and map effects while it waits for
            // the view.
            Assert.True(play(() => ViewEngine.GetInstance().IsPrepared(pView)), pView + " is not shown");
            ViewEngine.GetInstance().FindPreparedView(pView).FireEvent(pEvent, pData);
        }

        /// <summary>The screen transition closes (its movie ended), which runs what waited for it, and opens again.</summary>
        private static void transition()
        {
            // The close has to end first; what waited for it runs, and only then does the
            // transition open.
            press("Common.Transition", "CloseEnd");
            press("Common.Transition", "OpenEnd");
        }

        /// <summary>The encounter's events, one after the other, as its buttons and movie send them.</summary>
        private static void encounter(params string[] pEvents)
        {
            foreach (string tEvent in pEvents)
            {
                press(ENCOUNTER, tEvent);
                // Three frames between events let each be handled before the next.
                PlayerLoop.Run(3);
            }
        }

        /// <summary>The player drags on the map from one tile to another, a tile a frame, and lets go.</summary>
        private static void drag(int pFromX, int pFromY, int pToX, int pToY)
        {
            // Unlike tap, the drag goes through tile centres.
            Func<int, int, Vector3> tScreen = (x, y) => Camera.main.WorldToScreenPoint(new GridPosition(x, y).ToCenterPosition());
            PlayerLoop.QueueInput(null, tScreen(pFromX, pFromY), true);
            int tX = pFromX, tY = pFromY;
            // Both axes step at once, so the path goes diagonally first, then straight; for
            // example (22,22) to (21,18) passes (21,21), (21,20) and (21,19).
            while (tX != pToX || tY != pToY)
            {
                tX += Math.Sign(pToX - tX);
                tY += Math.Sign(pToY - tY);
                PlayerLoop.QueueInput(null, tScreen(tX, tY), true);
            }
            PlayerLoop.QueueInput(null, tScreen(pToX, pToY), false);
            // One frame for each tile of the longer axis, plus three; the example runs 4 + 3 = 7
            // frames for its six queued inputs.
            PlayerLoop.Run(Math.Max(Math.Abs(pToX - pFromX), Math.Abs(pToY - pFromY)) + 3);
        }

        /// <summary>The player taps a placed animal where it stands now (animals wander) until its menu shows: a tap while
        /// the garden is still busy with its start goes unanswered.</summary>
        private static void tapAnimal(long pId)
        {
            // Wait until the animal has a move model to read its position from.
            Assert.True(runUntil(() => AnimalMoveModel.Get(pId, false) != null));
            // At most three taps, because a tap while the garden is still starting is ignored.
            for (int i = 0; i < 3 && ViewEngine.GetInstance().CurrentMainView != "Menu.Main.Animal"; i++)
            {
                // The position is read again on every try, because the animal may have walked on.
                tap(AnimalMoveModel.Get(pId, false).From.x, AnimalMoveModel.Get(pId, false).From.y);
                // Each try waits at most five seconds of wall-clock time; the assert after the
                // loop is what fails the test.
                DateTime tEnd = DateTime.Now.AddSeconds(5);
                runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Animal" || DateTime.Now > tEnd);
            }
            Assert.Equal("Menu.Main.Animal", ViewEngine.GetInstance().CurrentMainView);
        }

        [Fact]
        public void FinishedPartSendsTutorialEndWithItsId()
        {
            firstLaunch();
            Assert.Equal((int)TutorialId.BeginnerIntroduction, TutorialModel.Get().Id);

            // the introduction: the island, the girl's greetings (her first line is its row of the tutorial texts) tapped through
            string tGreeting = MasterTutorialTextModel.Get("Introduction_Greeting").Content;
            // The greeting must show the text of its row of the tutorial texts.
            Assert.True(play(() => ViewEngine.GetInstance().IsPrepared("Tutorialplus.Message")
                && ViewEngine.GetInstance().FindPreparedView("Tutorialplus.Message").lwf.GetText("TutorialplusMessage_MessageText_Text") == tGreeting));
            Assert.True(play(() => mServer.RequestsOf("api_tutorial_end").Count > 0));
            // The introduction is ended with exactly one request, carrying its id.
            Assert.Equal(((int)TutorialId.BeginnerIntroduction).ToString(), Assert.Single(mServer.RequestsOf("api_tutorial_end"))["tutorial_id"]);
            Assert.Equal((int)TutorialId.BeginnerPlanting, TutorialModel.Get().Id);
            Assert.Equal((int)TutorialId.BeginnerPlanting, mServer.Player.NextTutorial);
        }

        [Fact]
        public void NewPlayerRunsTheBeginnerTutorialToTheGarden()
        {
            firstLaunch();

            // part 2, planting: the tile the cursor shows, the shop's first plant, dragged where the guide stops, put there
            // and twice more beside it, the fourth cancelled (the plant capacity is 3)
            at(TutorialId.BeginnerPlanting, 2); tap(22, 22);
            at(TutorialId.BeginnerPlanting, 6); press("Menu.Main.Shop.Plant", "HitEvent", 0);
            // From the tile tapped to (21,18); the next two plants are put on (21,17) and (21,16),
            // the tiles tapped in part 3.
            at(TutorialId.BeginnerPlanting, 9); drag(22, 22, 21, 18);
            at(TutorialId.BeginnerPlanting, 10); press("Map.Confirm.Normal", "OkPress");
            at(TutorialId.BeginnerPlanting, 13); press("Map.Confirm.Normal", "OkPress");
            at(TutorialId.BeginnerPlanting, 14); press("Map.Confirm.Normal", "OkPress");
            // The fourth put is cancelled, since the capacity is 3.
            at(TutorialId.BeginnerPlanting, 17); press("Map.Confirm.Normal", "CancelPress");
            // part 3, the plant gem: each of the three plants tapped and grown at once with a magicberry
            at(TutorialId.BeginnerPlantGem, 1); tap(21, 18);
            at(TutorialId.BeginnerPlantGem, 4); press("Menu.Sub.Info.Plant", "MagicberryPress");
            at(TutorialId.BeginnerPlantGem, 12); tap(21, 17);
            at(TutorialId.BeginnerPlantGem, 13); press("Menu.Sub.Info.Plant", "MagicberryPress");
            at(TutorialId.BeginnerPlantGem, 15); tap(21, 16);
            at(TutorialId.BeginnerPlantGem, 16); press("Menu.Sub.Info.Plant", "MagicberryPress");
            // part 4, harvesting: the three grown plants harvested, the level-up and its unlock window closed
            at(TutorialId.BeginnerHarvesting, 3); tap(21, 18);
            at(TutorialId.BeginnerHarvesting, 4); press("Menu.Main.Plant", "HarvestPress");
            at(TutorialId.BeginnerHarvesting, 6); press("Menu.Main.Plant", "HarvestPress");
            at(TutorialId.BeginnerHarvesting, 7); press("Menu.Main.Plant", "HarvestPress");
            at(TutorialId.BeginnerHarvesting, 11); press("Window.Message.User.Levelupunlock", "UnlockFinish");
            // part 5, the animal encounter: shop index 1's plant put on the first one's place (its animal is the
            // tutorial's), grown with a magicberry, its animal icon tapped, the animal caught with a throw
            at(TutorialId.BeginnerAnimalEncounter, 1); press("Menu.Main.Top", "MenuPress");
            at(TutorialId.BeginnerAnimalEncounter, 2); press("Menu.Main.Menu", "ShopPress");
            at(TutorialId.BeginnerAnimalEncounter, 3); press("Menu.Main.Shop.Plant", "HitEvent", 1);
            at(TutorialId.BeginnerAnimalEncounter, 4); press("Map.Confirm.Normal", "OkPress");
            at(TutorialId.BeginnerAnimalEncounter, 5); press("Map.Confirm.Normal", "CancelPress");
            at(TutorialId.BeginnerAnimalEncounter, 6); tap(21, 18);
            at(TutorialId.BeginnerAnimalEncounter, 7); press("Menu.Sub.Info.Plant", "MagicberryPress");
            at(TutorialId.BeginnerAnimalEncounter, 11); tapAnimalIcon();
            at(TutorialId.BeginnerAnimalEncounter, 12); transition();
            at(TutorialId.BeginnerAnimalEncounter, 13); encounter("AppearEnd", "HeartsShowEnd", "ThrowPress", "UIThrowEnd", "AcornThrowEnd", "AnimalGet", "ShowAnimalEnd");
            at(TutorialId.BeginnerAnimalEncounter, 17); press(ENCOUNTER, "GetSuccessClosePress"); transition();
            // part 6, the rare animal: the gift plant's icon tapped, a throw that hits, one it runs off at, a magicberry
            // that brings it back
            at(TutorialId.BeginnerRareAnimal, 3);
            Assert.Equal(TutorialDefine.GIFT_PLANT, UserPlantModel.Get(TutorialDefine.RARE_ANIMAL_INSTANCE_ID, false).PlantMasterId);
            at(TutorialId.BeginnerRareAnimal, 4); tapAnimalIcon();
            at(TutorialId.BeginnerRareAnimal, 6); transition();
            at(TutorialId.BeginnerRareAnimal, 7); encounter("AppearEnd", "HeartsShowEnd");
            at(TutorialId.BeginnerRareAnimal, 12); encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd", "HeartSuccessEnd", "UIShowAfterThrowEnd");
            at(TutorialId.BeginnerRareAnimal, 15); encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd", "EscapeEnd");
            at(TutorialId.BeginnerRareAnimal, 21); press("Popup.Window", "OkPress"); press("Popup.Window", "Done");
            encounter("MagicBerryThrowEnd", "UIShowAfterThrowEnd");
            // part 7, the animal max: one more throw catches the rare animal
            at(TutorialId.BeginnerAnimalMax, 0); encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd", "HeartSuccessEnd", "UIShowAfterThrowEnd");
            at(TutorialId.BeginnerAnimalMax, 1); encounter("AnimalGet", "ShowAnimalEnd");
            at(TutorialId.BeginnerAnimalMax, 5); press(ENCOUNTER, "GetSuccessClosePress"); transition();
            // part 8, the ending: the present popup, the quest letter and its window, and a plant of the shop's put
            at(TutorialId.BeginnerEnding, 12); press("Window.Message.Present", "OkPress");
            at(TutorialId.BeginnerEnding, 18); press("Menu.Sub.Quest.Top", "Done");
            at(TutorialId.BeginnerEnding, 19); press("Menu.Sub.Quest.Top", "QuestPress");
            at(TutorialId.BeginnerEnding, 21); press("Window.Menu.Quest", "BackPress");
            at(TutorialId.BeginnerEnding, 22); press("Menu.Main.Top", "MenuPress");
            at(TutorialId.BeginnerEnding, 23); press("Menu.Main.Menu", "ShopPress");
            at(TutorialId.BeginnerEnding, 24); press("Menu.Main.Shop.Plant", "HitEvent", 0);
            // The count is taken before the OK, so only a put sent after it is counted below.
            int tPuts = mServer.RequestsOf("api_plant_put").Count;
            press("Map.Confirm.Normal", "OkPress");
            Assert.True(play(() => !TutorialEngine.GetInstance().IsBusy), "the tutorial stopped at " + TutorialModel.Get().Id + "/" + TutorialModel.Get().Index);
            // the garden: the shop's put goes on once the plant is put, until the player cancels it; the nickname asked
            // right after the tutorial is given, then the news the garden opens with closed
            Assert.True(play(() => mServer.RequestsOf("api_plant_put").Count > tPuts && !CommunicationEngine.GetInstance().IsBusy()));
            // A few frames so the put's answer is taken in before it is cancelled.
            PlayerLoop.Run(5);
            press("Map.Confirm.Normal", "CancelPress");
            Assert.True(runUntil(() => mServer.RequestsOf("user_nickname_input").Count == 1));
            // The page sends the nickname as a JSON argument.
            pageSends("system.SendNickname", "{\"nickname\":\"Hana\"}");
            press("Popup.Window", "OkPress"); press("Popup.Window", "Done");
            press("Common.Announce", "ClosePress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top" && ViewEngine.GetInstance().IsPrepared("Menu.Main.Top")));

            Assert.True(play(() => !CommunicationEngine.GetInstance().IsBusy()));
            // Parts 1 to 8 end once each, in order.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" }, mServer.RequestsOf("api_tutorial_end").Select(r => r["tutorial_id"]));
            // With no tutorial left, the id is 0.
            Assert.Equal(0, TutorialModel.Get().Id);
        }

        [Fact]
        public void BreedingTutorialEndsAtTheFirstEvolutionsMessage()
        {
            // an experienced player, who is to play the breeding tutorial, with the rabbit and the squirrel grown up
            mServer.Player.NextTutorial = (int)TutorialId.ExperiencedAnimalBreeding;
            // Step 3 is taken to be grown up, so both animals can evolve.
            foreach (JToken tAnimal in mServer.Player.State["user_island"][0]["object_list"]["animal"])
            {
                tAnimal["step"] = 3;
            }
            // No opening movie or letter before the news, unlike firstLaunch.
            fire("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            press("Common.Announce", "ClosePress");
            Assert.Equal((int)TutorialId.ExperiencedAnimalBreeding, TutorialModel.Get().Id);

            // their evolution from the animal's menu; its movie judges it the first one and shows the girl's message
            tapAnimal(1);
            press("Menu.Main.Animal", "EvolutionPress");
            // The first entry of the evolution list.
            press("Menu.Main.Animal.Evolution", "HitEvent", 0);
            press("Menu.Main.Animal.Evolution", "EvolutionPress");
            press("Popup.Window", "OkPress"); press("Popup.Window", "Done");
            transition();
            press("Popup.Effect.Evolution", "JudgeFirstTime");
            // The movie's judgement is taken in only after some frames, so the test waits for it.
            Assert.True(runUntil(() => PresentationPopupEffectEvolutionModel.Get(true).Effect == "FIRST"));
            press("Popup.Effect.Evolution", "Message1");

            Assert.True(play(() => mServer.RequestsOf("api_tutorial_end").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
            Assert.Equal(((int)TutorialId.ExperiencedAnimalBreeding).ToString(), mServer.RequestsOf("api_tutorial_end")[0]["tutorial_id"]);
            Assert.Equal(0, mServer.Player.NextTutorial);
            Assert.Equal(0, TutorialModel.Get().Id);
        }
    }
}
