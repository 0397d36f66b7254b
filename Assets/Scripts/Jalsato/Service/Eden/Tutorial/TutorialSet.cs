/*
 * Chooses a tutorial set from the id stored in TutorialModel and forwards calls to the tutorial
 * registered under that id in mTutorials. Create returns TutorialBeginner for each beginner id and
 * null for any other id. Each forwarding call reads the id again, so the tutorial served follows
 * the model's current id. An id missing from the dictionary raises TutorialException.
 */
using System;
using System.Collections.Generic;

namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// チュートリアルの種類ごとにインスタンスのセットを操作するクラス
    /// </summary>
    public abstract class TutorialSet
    {
        #region Fields
        protected Dictionary<TutorialId, TutorialBase> mTutorials = new Dictionary<TutorialId, TutorialBase>();
        #endregion

        #region コンストラク沼
        protected TutorialSet() {}

        #endregion

        #region static メソッド
        public static TutorialSet Create()
        {
            TutorialId id = ( TutorialId )TutorialModel.Get( true ).Id;
            switch ( id )
            {
                case TutorialId.BeginnerIntroduction:
                case TutorialId.BeginnerPlanting:
                case TutorialId.BeginnerPlantGem:
                case TutorialId.BeginnerHarvesting:
                case TutorialId.BeginnerAnimalEncounter:
                case TutorialId.BeginnerRareAnimal:
                case TutorialId.BeginnerAnimalMax:
                case TutorialId.BeginnerEnding:
                {
                    return new TutorialBeginner();
                }
                default:
                {
                    return null;
                }
            }
        }
        #endregion

        #region public メソッド
        public void OnStart()
        {
            getTutorial().OnStart();
        }

        public void Init()
        {
            getTutorial().Init();
        }

        public bool IsLastStep()
        {
            TutorialModel tModel = TutorialModel.Get( true );
            // With 18 steps, the last step is reached when the stored Index is 17, so Index counts
            // from zero.
            return getTutorial().GetNumSteps() - 1 == tModel.Index;
        }

        public bool IsValidId( int tutorialId )
        {
            // IsValidId asks whether this set registered the id, while IsImplemented below only
            // checks that the number is a defined TutorialId.
            return mTutorials.ContainsKey( ( TutorialId )tutorialId );
        }

        public static bool IsImplemented( int tutorialId )
        {
            return Enum.IsDefined( typeof( TutorialId ), ( TutorialId )tutorialId );
        }

        public bool Event( TutorialEvent e, object obj = null )
        {
            if ( getTutorial().Event( e, obj ) )
            {
                // The engine advances only when the current tutorial reports the event as handled.
                TutorialEngine.GetInstance().Next();
                return true;
            }
            return false;
        }

        public bool ShouldSkip( TutorialEvent e, object obj = null )
        {
            // A CommandEngine_Execute whose command starts with "PopupWindow" is never skipped.
            // For that event obj must be a non-null string: any other type throws on the cast, and
            // null throws on StartsWith.
            if ( e == TutorialEvent.CommandEngine_Execute && ((String)obj).StartsWith( "PopupWindow" )) {

                return false;
            } else {
                return getTutorial().ShouldSkip( e, obj );
			}
        }

        private TutorialBase getTutorial()
        {
            TutorialModel tModel = TutorialModel.Get( true );
            TutorialBase result;
            try
            {
                result = mTutorials[( TutorialId )tModel.Id];
            }
            catch ( KeyNotFoundException )
            {
                throw new TutorialException( "failed to load tutorial " + tModel.Id );
            }
            return result;
        }

        public bool ShouldAddView( string view )
        {
            return getTutorial().ShouldAddView( view );
        }

        #endregion
    }
}
