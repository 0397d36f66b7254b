/*
 * Sets the user window's upgrade button to DISABLED when there is no local user or the user
 * already has the JALSATO_AWARD grade. Otherwise the button is ENABLED, and the model is saved
 * either way.
 */
namespace Jalsato.Service.Eden
{
	using UnityEngine;
	using Jalsato.Ville;
	
	
	
	public class PresentationWindowUserModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			PresentationWindowUserModel model = PresentationWindowUserModel.Get(true);
			
			User user = Platform.GetLocalUser();
			if(user == null || user.userGrade == User.UserGrade.JALSATO_AWARD)
			{
				model.UserUpgradeButton = "DISABLED";
			}
			else
			{
				model.UserUpgradeButton = "ENABLED";
			}
			
			model.Save(true);
		}

	}
}
