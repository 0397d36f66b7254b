/*
 * Moves a number toward a target over repeated calls: GetNowStep sizes a step from the gap, and
 * Update adds it and stops exactly at To.
 */
using System;

namespace Jalsato.Ville {
    /// <summary>
    /// カウントアップのパラメータ管理
    /// </summary>
    public class CountUpData {
        /// <summary>
        /// This is the gap divisor in GetNowStep. A gap of 100 gives 100/30 = 3, and any gap under
        /// 30 gives 1 in its direction, or 0 at the target.
        /// </summary>
        private const int FRAME_NUM = 30;
        /// <summary>
        /// 開始数値
        /// </summary>
        public int From;
        /// <summary>
        /// 表示数値
        /// </summary>
        public int To;
    
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CountUpData(int pStartNum) {
            From = pStartNum;
            To = pStartNum;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public bool Update(int tStep) {
            From += tStep;
            // 減少しているときにこちらのほうが高ければ
            if( 0 > tStep && From < To) {
                From = To;
            // 増加しているときにこちらのほうが低ければ。
            }else if( 0 < tStep && From > To) {
                From = To;
            }
            if(From == To) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 目標値から何面で到達ができるように増加分を算出
        /// </summary>
        public int GetNowStep() {
            int diff = To - From;
            if( FRAME_NUM > Math.Abs(diff)) {
                return Math.Sign(diff) * 1;
            }
            return (diff / FRAME_NUM);
        }
    }    
}
