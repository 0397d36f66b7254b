/*
 * Unless IsAnimated is set, passes only its first update to the base class, so a static island is
 * drawn once and then frozen.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class LwfIsland : Jalsato.Ville.LwfBase
    {
        public bool IsAnimated;

        private bool oneRenderCompleted;

        public LwfIsland()
        {
            mRootDir = "Eden/Lwf/island/";
            mAssetFormat = "island_{0}";

            IsAnimated = false;
            oneRenderCompleted = false;
        }

        public override void UpdateLWF(float tick, int pointX = int.MinValue, int pointY = int.MinValue, bool press = false, bool release = false)
        {
            if (IsAnimated == false)
            {
                // Nothing here resets oneRenderCompleted, so turning IsAnimated off later freezes
                // updates at once.
                if (oneRenderCompleted == true)
                {
                    return;
                }

                // 初回は表示してほしいので1回だけ通してくれ命令
                oneRenderCompleted = true;
            }

            base.UpdateLWF(tick, pointX, pointY, press, release);
        }
    }
}
