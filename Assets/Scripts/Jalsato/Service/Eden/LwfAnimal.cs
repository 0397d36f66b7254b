/*
 * Sets the animal folder and an animal_{0} name pattern, and forwards the StandEnd animation
 * callback to AnimalEngine with this object's name.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfAnimal : Jalsato.Ville.LwfBase
    {
        public LwfAnimal() 
        {
            mRootDir = "Eden/Lwf/animal/";
            mAssetFormat = "animal_{0}";
        }

        //LWF Callback of the animal 
        public void StandEnd(object param)
        {
            Jalsato.Service.Eden.AnimalEngine.GetInstance().StandEndEvent(this.name);
        }
    }
}
