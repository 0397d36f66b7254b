/*
 * Tutorial set whose constructor adds nothing to the inherited dictionary.
 */
namespace Jalsato.Service.Eden.Tutorial
{
    public class TutorialExperienced : TutorialSet
    {
        public TutorialExperienced() {
        } 
    }
}
