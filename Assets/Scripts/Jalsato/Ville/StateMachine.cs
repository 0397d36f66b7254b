/*
 * Holds one current state as a delegate and runs it each time Exec is called. A state changes the
 * machine through SwitchTo, which takes effect on the next Exec, or YieldTo, which runs the new
 * state at once inside the caller. Exit blocks all further runs until Spawn sets a state and
 * clears the flag.
 */
using System;

namespace Jalsato.Ville
{
    /// <summary>
    /// ステートマシンです。ステートは毎フレーム Exec() で一度ずつ呼ばれる関数です。
    /// </summary>
    public class StateMachine
    {
        private string mName;
        private Action mState;
        private bool mIsExited;

        /// <summary>コンストラクタ</summary>
        /// <param name="pName">ステートマシン名（ログ用、null可）</param>
        public StateMachine(string pName)
        {
            mName = pName;
        }

        /// <summary>最初のステートを設定して開始する</summary>
        public void Spawn(Action pState)
        {
            mState = pState;
            mIsExited = false;
        }

        /// <summary>ステートを切り替える。新しいステートは次の Exec() から実行される</summary>
        public void SwitchTo(Action pState)
        {
            // Unlike Spawn, this does not clear the exit flag, so switching after Exit stays
            // silent.
            mState = pState;
        }

        /// <summary>ステートを切り替え、新しいステートをその場で実行する</summary>
        public void YieldTo(Action pState)
        {
            mState = pState;
            // Called from a state, this nests the new state inside the current Exec, so a chain of
            // YieldTo calls deepens the stack; an earlier Exit still blocks it.
            Exec();
        }

        /// <summary>現在のステートを一度実行する</summary>
        public void Exec()
        {
            if (mIsExited || mState == null)
            {
                return;
            }
            mState();
        }

        /// <summary>終了する。以降の Exec() では何もしない</summary>
        public void Exit()
        {
            mIsExited = true;
        }

        public override string ToString()
        {
            return "StateMachine(" + mName + ")";
        }
    }
}
