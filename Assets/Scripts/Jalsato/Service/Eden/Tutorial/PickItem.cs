/*
 * Points an arrow at shop plant slot mIndex and completes on PutObject. When x and y are both
 * non-negative, the active map element is first moved to that cell and saved, so the placed item
 * ends up on the cell this step was given.
 */
namespace Jalsato.Service.Eden.Tutorial
{
	public class PickItem : CommandBase
	{
		int mIndex;
		int x;
		int y;
		
		public PickItem(int index = 0, int x = -1, int y = -1) : base(TutorialEvent.MenuMainShopPlant_HitEvent)
		{
			mIndex = index;
			this.x = x;
			this.y = y;
		}
		
		public override void Init ()
		{
			new PresentationMenuMainShopPlantModule().SetIndexArrow(mIndex, true);
		}
		
		public override void Dispose ()
		{
			new PresentationMenuMainShopPlantModule().SetIndexArrow(mIndex, false);
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			// A false answer from the base is returned unchanged. Otherwise only a hit event on
			// slot mIndex returns false.
			if (!base.ShouldSkip(e, obj))
			{
				return false;
			}
			if (e == TutorialEvent.MenuMainShopPlant_HitEvent && (int)obj == mIndex)
			{
				return false;
			}
			return true;
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.PutObject)
			{
				if (x >= 0 && y >= 0)
				{
					var model = PresentationActiveMapElementModel.Get(false);
					if (model != null)
					{
						model.GridX = x;
						model.GridY = y;
						model.Save();
					}
				}
				return true;
			}
			
			return false;
		}
	}
}
