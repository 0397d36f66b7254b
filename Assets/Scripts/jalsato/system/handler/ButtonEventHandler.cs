/*
 * Holds a button's row and column in a grid plus focus, unfocus and select callbacks. Each Exec
 * method turns that position and an offset into a flat item index and passes it with the button to
 * the matching callback, skipping a null callback.
 */
using System;
using LWF;

namespace jalsato.system.handler
{
    public class ButtonEventHandler
    {
        public int RowIndex; // マップ上での行
        public int ColumnIndex; // マップ上での列
        public Action<int, LWF.Button>[] Events; // 各種イベント用のAction
        private int mNumberOfRows;
        private int mNumberOfColumns;
        private bool mIsVertical; // 縦配置か横配置か設定。縦の場合は列で固定、横の場合は行で固定。
        private enum Event { FOCUS, UNFOCUS, SELECT, COUNT } // イベントタイプ
        public ButtonEventHandler(int pRowIndex, int pColumnIndex, int pNumberOfRows, int pNumberOfColumns,
            bool pIsVertical, Action<int, LWF.Button> pFocusEvent, Action<int, LWF.Button> pUnfocusEvent, 
            Action<int, LWF.Button> pSelectEvent)
        {
            RowIndex = pRowIndex;
            ColumnIndex = pColumnIndex;
            mNumberOfRows = pNumberOfRows;
            mNumberOfColumns = pNumberOfColumns;
            mIsVertical = pIsVertical;
            // The array is sized by COUNT, so each event value indexes its own slot.
            Events = new Action<int, LWF.Button>[(int)Event.COUNT];

            Events[(int)Event.FOCUS] = pFocusEvent;
            Events[(int)Event.UNFOCUS] = pUnfocusEvent;
            Events[(int)Event.SELECT] = pSelectEvent;
        }
        // タイプに応じたイベントを実行
        private void execEvent(Event type, int pItemOffset, LWF.Button pButton)
        {
            if (Events[(int)type] == null)
            {
                return;
            }

            int itemIdx = 0;
            if (mIsVertical)
            {
                // Vertical layouts number items row by row: with 3 columns, row 2, column 1 and
                // offset 10, the index is 10 + 3*2 + 1 = 17.
                itemIdx = pItemOffset + mNumberOfColumns * RowIndex + ColumnIndex;
            }
            else
            {
                // Horizontal layouts number items column by column: with 4 rows, column 2 and row
                // 1, the index is the offset plus 4*2 + 1 = 9.
                itemIdx = pItemOffset + mNumberOfRows * ColumnIndex + RowIndex;
            }

            Events[(int)type](itemIdx, pButton);
        }
        // フォーカスイベント実行
        public void ExecFocusEvent(int pItemOffset, LWF.Button pButton)
        {
            execEvent(Event.FOCUS, pItemOffset, pButton);
        }
        // アンフォーカスイベント実行
        public void ExecUnfocusEvent(int pItemOffset, LWF.Button pButton)
        {
            execEvent(Event.UNFOCUS, pItemOffset, pButton);
        }
        // セレクトイベント実行
        public void ExecSelectEvent(int pItemOffset, LWF.Button pButton)
        {
            execEvent(Event.SELECT, pItemOffset, pButton);
        }
    }
}
