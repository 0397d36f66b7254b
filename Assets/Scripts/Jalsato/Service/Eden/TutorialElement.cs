namespace Jalsato.Service.Eden {
	/// <summary>
	/// Displays a tutorial arrow or map cursor for a PresentationTutorialElementModel. addObject
	/// reads the model's Type once into mType and loads the LWF named by elementName[mType].
	/// Update, queued as an LWF action, waits for the root movie, then positions the object and
	/// calls applyFrame. applyFrame sends the movie named by movieName[mType] to the model's frame
	/// label, but only while the model type still equals mType and the frame has changed.
	/// </summary>
	public class TutorialElement : MapElement {
        /// <summary>
        /// The values index elementName and movieName: ArrowSize 0 gives "arrow"/"ArrowSize",
        /// Cursor 1 gives "mapcursor"/"Cursor".
        /// </summary>
        public enum ElementType {
            ArrowSize,
            Cursor,
            Max
        }
        private string[] elementName = new string[]{"arrow","mapcursor"};
        private string[] movieName = new string[]{"ArrowSize","Cursor"};

        /// <summary>
        /// Fixed at creation; applyFrame does nothing once the model's type differs from this.
        /// </summary>
        private int mType;
        /// <summary>
        /// Last frame label sent to the movie, used to skip repeated requests.
        /// </summary>
        private string mFrame = string.Empty;

		public TutorialElement(long pInstanceId, UnityEngine.GameObject pParentObject = null) : base (pInstanceId, pParentObject) {
			addObject(pParentObject);
		}

		public override void Update() {
			PresentationTutorialElementModel model = PresentationTutorialElementModel.Get(mInstanceId);
			if (model == null) {
				return;
			}
            var token = mLwf.lwf;
            // Until the LWF has loaded, positioning and frames are skipped; a later Update
            // retries.
            if (token == null) {
                return;
            }
            if (token.rootMovie == null) {
                return;
            }
            applyTransform(new UnityEngine.Vector3(model.PositionX, model.PositionY, model.PositionY));
            applyFrame();            
		}
        private void applyFrame(){
            PresentationTutorialElementModel model = PresentationTutorialElementModel.Get(mInstanceId);
            // Called only from Update after the model was found, so it is not null-checked again.
            int type = model.Type;
            if(mType != type)return;

            string frame = model.Frame;
            if(mFrame == frame)return;

			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
                mLwf,
				mLwf.lwf.rootMovie,
				movieName[mType],
				(LWF.Movie pMovie) => { 
                    pMovie.GotoLabel(frame);
                    // For the arrow, the nested "Arrow" movie is also sent to "BOUND" each time
                    // the frame is applied.
                    if(mType == (int)ElementType.ArrowSize){
                        Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
                            mLwf,
                        	pMovie,
                        	"Arrow",
                        	(LWF.Movie pMovieArrow) => { pMovieArrow.GotoLabel("BOUND"); }
                        );
                    }
                }
			);

            // Stored once the delegate is registered, so the next Update with the same frame skips
            // this.
            mFrame = frame;
        }

		private void addObject(UnityEngine.GameObject pParentObject = null) {
			PresentationTutorialElementModel model = PresentationTutorialElementModel.Get(mInstanceId);
			if (model == null) {
				return;
			}
            mType = model.Type;
			mRoot = new UnityEngine.GameObject("Tutorial_" + mType.ToString() + "_" + mInstanceId.ToString());
			mLwf = mRoot.AddComponent<LwfTutorial>();
			if (pParentObject != null) {
				mRoot.transform.parent = pParentObject.transform;
			}
            mLwf.AddAction(Update);

			// mType must be 0 or 1; any other value is outside elementName.
			mLwf.Init(elementName[mType], null);
		}
	}
}
