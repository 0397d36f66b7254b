/*
 * Static helpers that read and change the tutorial progress kept in TutorialModel. SetNextTutorial
 * does nothing while the tutorial engine is busy. A null payload becomes id 0. Only ids that
 * TutorialSet reports as implemented are stored, with the index reset to 0 and saved without
 * notifying.
 */
using System;
using Jalsato.Service.Eden.Tutorial;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class EdenTutorialModule
	{
		public EdenTutorialModule ()
		{
		}

		public static void SetNextTutorial(JsonData data)
		{
			if(TutorialEngine.GetInstance().IsBusy)
			{
				// チュートリアル中はなにもしない
				return;
			}

			int tutorialId = 0;
			if (data != null)
			{
				// Convert.ToInt32 throws if the JSON text is not an integer.
				tutorialId = Convert.ToInt32(data.ToString());
			}

			setNextTutorial(tutorialId);
		}

		private static void setNextTutorial(int tutorialId)
		{
			TutorialModel model = TutorialModel.Get(true);
			ErrorEngine.Log(string.Format("attempting to set next tutorial id as {0} : current id={1}",
			                               tutorialId, model.Id));
			// 未開放または存在しないIDの場合は何もしない
			if (!TutorialSet.IsImplemented(tutorialId))
			{
				return;
			}

			model.Id = tutorialId;
			model.Index = 0;
			model.Save(isNotify: false);
		}
		
		public static bool ConfirmId(TutorialId id)
		{
			TutorialModel model = TutorialModel.Get(true);
			
			if (model.Id == (int) id)
			{
				return true;
			}
			
			return false;
		}

		public static bool IsBeginnerTutorial()
		{
			TutorialModel model = TutorialModel.Get(true);

			// Ids 1 through 8 inclusive return true; 0 and 9 both return false.
			if(1 <= model.Id && model.Id <= 8)
			{
				return true;
			}

			return false;
		}

		public static bool IsFirstTutorial()
		{
			TutorialModel tutorial = TutorialModel.Get(true);
			// A missing model is logged and treated as the first tutorial.
			if (tutorial == null) {
				ErrorEngine.LogError ("tutorial model is not set");
				return true;
			}
			return tutorial.Id == 1;
		}
	}
}
