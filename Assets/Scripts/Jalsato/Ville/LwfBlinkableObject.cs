/*
 * Adds two alpha effects to the LWF root movie, each a coroutine that steps once per frame.
 * Setting IsBlink true swings alpha between about 0.5 and 1.0 until IsBlink turns false, then
 * restores full opacity. Setting IsFadeOut true lowers alpha to 0.5 and stops there. Both effects
 * share mAlpha, and the mIsBlinking and mIsFadeOuting flags stop a second coroutine of the same
 * kind from starting while one runs.
 */
using UnityEngine;
using System.Collections;

namespace Jalsato.Ville
{
    public class LwfBlinkableObject : LWFFireEventObject
    {
        private bool mIsBlink;
        private bool mIsBlinking;
        private bool mIsFadeOut;
        private bool mIsFadeOuting;

        private float mAlpha = 1.0f;      // 透過率
        private float mAlphaStep = -0.01f;
        private float mAlphaTarget = 0.5f;

        private float mFadeStep = 0.05f;
        private float mFadeTarget = 0.5f;

        public bool IsBlink
        {
            set
            {
                bool preValue = mIsBlink;
                mIsBlink = value;
                // Starts only on a false-to-true change; if the previous blink loop has not yet
                // seen false, that loop simply continues.
                if (!preValue && mIsBlink && !mIsBlinking)
                {
                    StartCoroutine("UpdateBlink");
                }
            }
            get { return mIsBlink; }
        }

        public bool IsFadeOut
        {
            set
            {
                bool preValue = mIsFadeOut;
                mIsFadeOut = value;
                // IsFadeOut stays true after a fade completes, so it must be set false before
                // setting it true starts another fade.
                if (!preValue && mIsFadeOut && !mIsFadeOuting)
                {
                    StartCoroutine("UpdateFadeOut");
                }
            }
            get { return mIsFadeOut; }
        }

        private IEnumerator UpdateBlink()
        {
            mAlpha = 1.0f;

            mIsBlinking = true;
            while (mIsBlink)
            {
                if (lwf != null)
                {
                    // Example: from 1.0 with step -0.01, alpha passes below 0.5 after about 51
                    // frames and the step flips to +0.01, then flips back once alpha exceeds 1.0;
                    // the step direction carries over between runs.
                    mAlpha += mAlphaStep;
                    if (mAlpha < mAlphaTarget || mAlpha > 1.0f)
                    {
                        mAlphaStep = -mAlphaStep;
                    }
                    lwf.rootMovie.SetAlpha(mAlpha);
                }

                yield return null;
            }
            mAlpha = 1.0f;
            lwf.rootMovie.SetAlpha(1.0f);
            mIsBlinking = false;
        }

        private IEnumerator UpdateFadeOut()
        {
            mAlpha = 1.0f;

            mIsFadeOuting = true;
            while (mIsFadeOut)
            {
                if (lwf != null)
                {
                    // At 0.05 per frame alpha goes from 1.0 to 0.5 in 10 frames, is clamped to
                    // 0.5, and the loop breaks leaving it there.
                    mAlpha -= mFadeStep;
                    if (mAlpha <= mFadeTarget)
                    {
                        mAlpha = mFadeTarget;
                    }

                    lwf.rootMovie.SetAlpha(mAlpha);

                    if (mAlpha <= mFadeTarget)
                    {
                        break;
                    }
                }

                yield return null;
            }
            mIsFadeOuting = false;
        }
    }
}
