namespace mystack
{
    /// <summary>
    /// 읽기 스레드와 메인 스레드가 함께 쓰는 스택. pop은 가장 최근에 넣은 것부터 꺼냄.
    /// </summary>
    public class ConcurrentStack<T>
    {
        private System.Collections.Generic.Stack<T> stack = new System.Collections.Generic.Stack<T>();

        public int Count
        {
            get { lock (stack) return stack.Count; }
        }

        public void push(T item)
        {
            lock (stack) stack.Push(item);
        }

        public T pop()
        {
            lock (stack) return stack.Pop();
        }
    }
}
