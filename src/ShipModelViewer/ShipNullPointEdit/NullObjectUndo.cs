using System.Collections.Generic;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// 艦ヌルオブジェクトの差分のUndo管理
    /// </summary>
    public class NullObjectUndo
    {
        /// <summary>
        /// UndoするNullObjectEventDataのスタック
        /// </summary>
        private Stack<NullObjectEventData> stack = new Stack<NullObjectEventData>();

        /// <summary>
        /// Undoが空かどうか
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Check this before calling Peek or Pop.
                return stack.Count == 0;
            }
        }

        /// <summary>
        /// Undoを全てクリア
        /// </summary>
        public void Clear()
        {
            stack.Clear();
        }

        /// <summary>
        /// StackにNullObjectEventDataをPush
        /// </summary>
        /// <param name="data">データ</param>
        public void Push(NullObjectEventData data)
        {
            // Entries are last in, first out, so Pop returns the most recent change.
            stack.Push(data);
        }

        /// <summary>
        /// スタックの先頭のデータを返す
        /// </summary>
        /// <returns>先頭</returns>
        public NullObjectEventData Peek()
        {
            // Stack.Peek and Stack.Pop throw InvalidOperationException when the stack is empty.
            return stack.Peek();
        }

        /// <summary>
        /// スタックの先頭のデータを取り出す
        /// </summary>
        /// <returns>先頭</returns>
        public NullObjectEventData Pop()
        {
            return stack.Pop();
        }
    }
}
