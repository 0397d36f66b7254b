/*
 * Runs a per-animal wandering state machine over stored AnimalMoveModel records, shown through
 * PresentationAnimalModel and the map view. Each Update call advances every record by at most one
 * transition and saves it. INIT plays stand and waits a random delay. The animal then sits in MOVE
 * until StandEndEvent reports a finished stand animation and sets READY. READY rolls a move
 * chance, FIND picks a free neighbouring cell in shuffled order, and START slides the map element
 * there over model.Speed before returning to READY. Pause and Restart move animals into PAUSE and
 * back to INIT from outside this loop.
 */
using System;
using Jalsato.Ville;
using UnityEngine;
using Random = System.Random;

namespace Jalsato.Service.Eden
{
	public class AnimalEngine
    {
        /// <summary>
        /// Created on the first GetInstance call and never cleared in this class, so all callers
        /// share it and its random generator.
        /// </summary>
        private static AnimalEngine sInst;
        /// <summary>
        /// Single generator used for start delays, move rolls and the direction shuffle.
        /// </summary>
        private Random mRandom;
        /// <summary>
        /// Exclusive upper bound passed to Next, so start delays run from 0 to 4999 ms.
        /// </summary>
        private int MAX_DELAY_TO_START = 5000; // ms

        /// <summary>
        /// Animal count above which shouldMove starts scaling the move rate down.
        /// </summary>
        private int ANIMAL_FOR_RATE_ADJUST = 20;
        /// <summary>
        /// Percent chance of trying to move again after a FIND found every direction blocked.
        /// </summary>
        private int BLOCKED_RATE = 10;

		/// <summary>
		/// Lazily creates the shared instance, so the constructor's seeding runs once, on the first
		/// call.
		/// </summary>
		public static AnimalEngine GetInstance()
        {
            if (sInst == null)
            {
                sInst = new AnimalEngine();

            }
            return sInst;
        }

		private AnimalEngine()
        {
            // The tick hash seeds only UnityEngine.Random; mRandom below uses System.Random's own
            // default seeding.
            int randomSeed = DateTime.Now.Ticks.GetHashCode();
            UnityEngine.Random.seed = randomSeed;
            mRandom = new Random();
        }

        /// <summary>
        /// Every record is saved after its step, even when its state did not change.
        /// </summary>
        public void Update()
        {
			// Update animal's state.
            foreach (var item in AnimalMoveModel.Find())
            {
                update(item);
                item.Save(false);
            }
        }

        /// <summary>
        /// Freezes one animal. Both its move and presentation records must exist; otherwise an
        /// error is logged and nothing changes. update skips PAUSE and StandEndEvent leaves it
        /// alone, so the animal stays put until Restart.
        /// </summary>
        public void Pause(long id)
        {
            AnimalMoveModel move = AnimalMoveModel.Get(id, false);
            PresentationAnimalModel pres = PresentationAnimalModel.Get(id, false);
			
			if(move == null || pres == null) {
				ErrorEngine.LogError("illegal id " + id);
				return;
			}

            move.State = (int)MoveState.PAUSE;
            move.Save(false);

            // From is replaced by To only when a step finishes, so an animal paused mid-step jumps
            // back to the cell it left.
            pres.Position = move.From.ToPosition();
            pres.State = (int)PresentationAnimalModel.AnimationState.STAND;
            pres.Save();
        }

        /// <summary>
        /// Paused animals restart from INIT, so each waits a fresh random delay before acting
        /// again; animals in other states are untouched.
        /// </summary>
        public void Restart()
        {
            var array = AnimalMoveModel.Find();
            foreach (var item in array)
            {
                if (item.State == (int)MoveState.PAUSE)
                {
                    item.State = (int)MoveState.INIT;
                    item.Save(false);
                }
            }
        }

        /// <summary>
        /// Takes the id from the third underscore-separated part: "Animal_x_12" splits into three
        /// parts and yields id 12, while "Animal_12" has only two and is rejected with a warning.
        /// Names not starting with "Animal_" are ignored without logging.
        /// </summary>
        public void StandEndEvent(string name)
        {
            // StandEnd event is passed to this method by Lector instance.
            // Animal's standEnd name is "Animal_`animalId`".
            try
            {
                if (!name.StartsWith("Animal_"))
                {
                    return;
                }
                string[] comp = name.Split('_');

                if (comp.Length != 3)
                {
                    ErrorEngine.LogWarning("illegal format " + name);
                    return;
                }

                // A non-numeric third part throws FormatException, which is caught below and
                // logged as a bad format.
                int id = Convert.ToInt32(comp[2]);
                AnimalMoveModel model = AnimalMoveModel.Get(id, false);
                if (model == null)
                {
					// Duplicate event was come.
                    return;
                }
                // Any state except PAUSE becomes READY; in the state machine this is what ends the
                // MOVE wait.
                if (model.State != (int)MoveState.PAUSE)
                {
                    model.State = (int)MoveState.READY;
                    model.Save(false);
                }
            }
            catch (FormatException)
            {
                ErrorEngine.LogWarning("illegal format " + name);
            }
        }

        private void animationRun(long id)
        {
            // Expects a presentation record for the id; it is read without a null check.
            PresentationAnimalModel model = PresentationAnimalModel.Get(id, false);
            model.State = (int)PresentationAnimalModel.AnimationState.RUN;
            model.Save();
        }

        private void animationStand(long id)
        {
            PresentationAnimalModel model = PresentationAnimalModel.Get(id, false);
            // A missing presentation record is skipped, so stand can be requested for any id.
            if (model == null)
            {
                return;
            }
            model.State = (int)PresentationAnimalModel.AnimationState.STAND;
            model.Save();
        }

        /// <summary>
        /// Applies at most one transition per call, so a full cycle spans several Update calls.
        /// </summary>
        private void update(AnimalMoveModel model)
        {
			// Animal's State transition.
            switch (model.State)
            {
                case (int)MoveState.INIT: // Start stand.
                    animationStand(model.Id);
                    
                    model.State = (int)MoveState.WAIT;
                    // The start time becomes now plus 0 to 4999 ms, so animals created together
                    // begin at different moments.
                    model.StartTime = (DateTime.Now + TimeSpan.FromMilliseconds(mRandom.Next(MAX_DELAY_TO_START)));
                    break;
                case (int)MoveState.WAIT: // Wait stand.
                    // Once the delay passes the animal enters MOVE, which only StandEndEvent
                    // leaves.
                    if (model.StartTime <= DateTime.Now)
                    {
                        model.State = (int)MoveState.MOVE;
                    }
                    break;
                case (int)MoveState.READY: // determine going or not going
                    // A failed roll replays stand and parks the animal in MOVE, so the next roll
                    // waits for the next stand-end event.
                    if (shouldMove(model))
                    {
                        model.State = (int)MoveState.FIND;
                    }
                    else
                    {	// not goint to move.
                        animationStand(model.Id);
                        model.State = (int)MoveState.MOVE;
                    }
                    break;
                case (int)MoveState.MOVE:
					// nothing to do.
                    break;
                case (int)MoveState.FIND: // Find going.
                    // isFinding returns false once it has stored a free neighbour in model.To. A
                    // true result means every direction was blocked, and IsBlocked is now set.
                    if (!isFinding(model))
                    {
                        animationRun(model.Id);
                        // Reset so that isMoving measures progress from the moment running begins.
                        model.StartTime = DateTime.Now;
                        model.State = (int)MoveState.START;
                    }
                    else
                    {	// suspend finding.
                        // Back to READY with IsBlocked set, so the next roll uses BLOCKED_RATE.
                        model.State = (int)MoveState.READY;
                    }
                    break;
                case (int)MoveState.START: // Start going.
                    // On arrival the animal goes straight to READY, so the next move is rolled on
                    // the following Update without waiting for a stand event.
                    if (!isMoving(model))
                    {
                        model.State = (int)MoveState.READY;
                    }
                    break;
                case (int)MoveState.PAUSE:
					// This transition is done by the external caller.
                    break;
                default:
                    ErrorEngine.LogError("unknown state " + model.State);
                    break;
            }
        }

        /// <summary>
        /// Rolls Next(100), which gives 0 to 99, against a percent: BLOCKED_RATE for blocked
        /// animals and model.Rate for the rest. Above 20 animals the rate is multiplied by ((max -
        /// count) / (max - 20)) / 2 + 0.5, which is near 1 just above 20 and 0.5 when count equals
        /// max. Example: Rate 40, max 60, count 40 gives 20/40 = 0.5, so the factor is 0.75, the
        /// rate is 30 and the chance is 30%.
        /// </summary>
        private bool shouldMove(AnimalMoveModel model)
        {
            if (model.State != (int)MoveState.READY)
            {
                ErrorEngine.LogError("illegal state");
                return false;
            }
			// Adjust probability based on count of animals.
			if(model.IsBlocked) {
				return mRandom.Next(100) < BLOCKED_RATE;
			} else {
				int rate = model.Rate;
				int count = new AnimalConfirmModule().Count;
				
				if(count > ANIMAL_FOR_RATE_ADJUST) {
					int max = new IslandModule().GetActiveAnimalMax();
					// range is a float, so the division below is done in floating point and ratios
					// under 1 are not truncated to 0.
					float range = max - count;
					float adjust = (range / (max - ANIMAL_FOR_RATE_ADJUST)) / 2f + 0.5f;
					// The cast drops the fraction: 45 * 0.75 = 33.75 becomes 33.
					rate = (int)(rate * adjust);
				}
				return mRandom.Next(100) < rate;
			}
        }

        /// <summary>
        /// Each direction changes exactly one grid axis by one step, as the switch in isFinding
        /// shows.
        /// </summary>
        private enum Direction
        {
            NW,
            NE,
            SW,
            SE
        }

		/// <summary>
		/// Fixed order; isFinding shuffles a copy, so this array keeps its order between calls.
		/// </summary>
		private Direction[] candidates =
            new Direction[] { Direction.NW, Direction.NE, Direction.SW, Direction.SE };

        /// <summary>
        /// Tries the four neighbours of From in random order and takes the first one the island
        /// accepts for the animal's width and height. On success it sets To, clears IsBlocked,
        /// saves the facing and returns false. If none fits, it sets IsBlocked, flips the facing
        /// and returns true. A presentation record for the id must exist.
        /// </summary>
        private bool isFinding(AnimalMoveModel model)
        {
            if (model.State != (int)MoveState.FIND)
            {
                ErrorEngine.LogError("illegal state");
                return false;
            }

            IslandModule module = new IslandModule();
            PresentationAnimalModel pres = PresentationAnimalModel.Get(model.Id, false);

            Direction[] array = new Direction[candidates.Length];
            candidates.CopyTo(array, 0);

            // Fisher-Yeats shuffle (http://ja.wikipedia.org/wiki/Fisher-Yates%E3%81%AE%E3%82%B7%E3%83%A3%E3%83%83%E3%83%95%E3%83%AB)
            for (int index = array.Length; index > 1; index--)
            {
                // Picks from 0 to index - 1, so an element may swap with itself; with four items
                // this runs for index 4, 3 and 2.
                int randomIndex = mRandom.Next(index);
                Direction buf = array[randomIndex];
                array[randomIndex] = array[index - 1];
                array[index - 1] = buf;
            }

            int animalWidth = pres.Width;
            int animalHeight = pres.Height;
            // Only a starting value; every case below overwrites it.
            PresentationAnimalModel.DirectionParam directionParam = PresentationAnimalModel.DirectionParam.LEFT;
			
            for (int index = 0; index < array.Length; index++)
            {
                // Each candidate starts again from From, so offsets never add up across tries.
                int destX = model.From.x;
                int destY = model.From.y;
                switch (array[index])
                {
                    // Moves along x face LEFT when x decreases and RIGHT when it increases; moves
                    // along y face RIGHT when y decreases and LEFT when it increases.
                    case Direction.NW:
                        destX--;
                        directionParam = PresentationAnimalModel.DirectionParam.LEFT;
                        break;
                    case Direction.NE:
                        destY--;
                        directionParam = PresentationAnimalModel.DirectionParam.RIGHT;
                        break;
                    case Direction.SW:
                        destY++;
                        directionParam = PresentationAnimalModel.DirectionParam.LEFT;
                        break;
                    case Direction.SE:
                        destX++;
                        directionParam = PresentationAnimalModel.DirectionParam.RIGHT;
                        break;
                }
				
				// The cast relies on DirectionParam and MapElement.DirectionType sharing numeric
				// values.
				if(module.CanAnimalMoveTo(destX, destY, animalWidth, animalHeight, ((MapElement.DirectionType)directionParam), model.Id)) {
					model.To = new GridPosition(destX, destY);
					model.IsBlocked = false;
					pres.Direction = (int)directionParam;
                    pres.Save(false);
					return false;
				}
            }
			
			// Cannot go to any direction because of blocked.
			model.IsBlocked = true;
            // Flips the facing, so a boxed-in animal turns around on each failed attempt.
            pres.Direction = (int)(pres.Direction == (int)PresentationAnimalModel.DirectionParam.LEFT ? PresentationAnimalModel.DirectionParam.RIGHT : PresentationAnimalModel.DirectionParam.LEFT);
            pres.Save();
            return true;
        }

        /// <summary>
        /// While elapsed time is below Speed, it places the map element at t = elapsed / Speed of
        /// the way from the From position to the To position and returns true. Example: with Speed
        /// 1000 ms, 250 ms elapsed and x going from 0 to 64, t = 0.25 and x = 16. A zero Speed
        /// skips straight to arrival, so the division never sees zero.
        /// </summary>
        private bool isMoving(AnimalMoveModel model)
        {
            if (model.State != (int)MoveState.START)
            {
                ErrorEngine.LogError("illegal state");
                return false;
            }

            if ((model.StartTime + model.Speed) > DateTime.Now)
            {
                float t = (float)((DateTime.Now - model.StartTime).TotalMilliseconds / model.Speed.TotalMilliseconds);
                UnityEngine.Vector3 from = model.From.ToPosition();
                UnityEngine.Vector3 to = model.To.ToPosition();

                float x = (to.x - from.x) * t + from.x;
                float y = (to.y - from.y) * t + from.y;
                float z = (to.z - from.z) * t + from.z;
                Vector3 position = new Vector3(x, y, z);
				
                // Only the view moves here; the stored presentation Position changes on arrival.
                Move(model.Id, position);
				
                return true;
            }
			
			// Did movement for gridspace. Update position and From to To.
			PresentationAnimalModel pres = PresentationAnimalModel.Get(model.Id, false);
			pres.Position = model.To.ToPosition();
			pres.Save();
            // From now holds the new cell, and the next FIND starts from it.
            model.From = model.To;

            return false;
        }

        /// <summary>
        /// Moves the animal's element on the current view map; a missing element is logged as a
        /// warning and skipped.
        /// </summary>
        private void Move(long id, UnityEngine.Vector3 position)
        {
            LwfViewMap map = global::ViewEngine.GetInstance().Map;

            MapElement element = map.GetMapElement(typeof(PresentationAnimalModel), id);
            if (element == null)
            {
                ErrorEngine.LogWarning("no map element for animal " + id);
                return;
            }
            element.Move(position);
        }
    }
}
