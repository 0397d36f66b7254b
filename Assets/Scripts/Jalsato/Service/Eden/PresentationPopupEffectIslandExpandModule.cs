/*
 * Init takes a boxed int island master id and copies that island's ten messages into the expand
 * popup model, then saves it.
 */
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectIslandExpandModule : Module
	{
		public override void Init(object obj)
		{
			// A null or non-int obj makes this unboxing cast throw.
			var id = (int)obj;
			var model = PresentationPopupEffectIslandExpandModel.Get(true);
			var islandMaster = MasterIslandModel.Get(id);
			model.Message1 = islandMaster.Message1;
			model.Message2 = islandMaster.Message2;
			model.Message3 = islandMaster.Message3;
			model.Message4 = islandMaster.Message4;
			model.Message5 = islandMaster.Message5;
			model.Message6 = islandMaster.Message6;
			model.Message7 = islandMaster.Message7;
			model.Message8 = islandMaster.Message8;
			model.Message9 = islandMaster.Message9;
			model.Message10 = islandMaster.Message10;
			model.Save(true);
		}
	}
}
